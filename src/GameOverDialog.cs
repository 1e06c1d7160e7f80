/*
 * Shows the end-of-level panel for both outcomes. Start finds the Menu, Restart and Next buttons
 * and the two captions among its children, and hides the time-up object. ShowLevelSuccess and
 * ShowLevelFailed switch the captions and button layout. Each time the panel is enabled after
 * Start, the buttons pop in one after another. Game reads the public buttons and text meshes to
 * wire events and fill in the results.
 */
using UnityEngine;

public class GameOverDialog : MonoBehaviour{
		
	public DialogButton HomeButton;
	public DialogButton RestartButton;
	public DialogButton NextButton;
	
	public TextMesh cash;
	
	public TextMesh time;
	
	public TextMesh total_cash;
	
	private GameObject caption_failed;
	private GameObject caption_levelcomplete;

	private GameObject timeupObject;

	public AudioClip levelCompleteAudio;
	public AudioClip levelFailedAudio;
	
	public AudioListener mainCameraAudioListener;
	
	
	/// <summary>
	/// timeupObject is set only in Start, so an enable before Start skips the animation, which
	/// needs the buttons Start looks up.
	/// </summary>
	void OnEnable()
	{
		if(timeupObject != null) {
			AnimateButtons();
		}
	}
	
	void Start () {
	    HomeButton=transform.FindChild("MenuButton").GetComponent<DialogButton>();
        RestartButton=transform.FindChild("RestartButton").GetComponent<DialogButton>();
        NextButton=transform.FindChild("NextButton").GetComponent<DialogButton>();

		caption_failed =transform.FindChild("caption_failed").gameObject;
		caption_levelcomplete = transform.FindChild("caption_levelcomplete").gameObject;

		timeupObject = GameObject.Find("timeupObject");
		timeupObject.SetActive(false);
	}

	void Update(){
		if(this.gameObject.activeSelf) {
			this.mainCameraAudioListener.enabled=false;
			}
	}
	
	/// <summary>
	/// Stops input on all three buttons while the rate-us prompt covers the panel; Enable restores
	/// it.
	/// </summary>
	public void Disable()
	{
		if(HomeButton){HomeButton.SetActive(false);}
		if(RestartButton){RestartButton.SetActive(false);}
		if(NextButton){NextButton.SetActive(false);}
	}
	
	public void Enable()
	{
		if(HomeButton){HomeButton.SetActive(true);}
		if(RestartButton){RestartButton.SetActive(true);}
		if(NextButton){NextButton.SetActive(true);}
	}
	
	public void SetActive(bool isActive)
	{
		transform.gameObject.SetActive(isActive);
	}
	
	//This method is called when mission is successfull gameOver dialog is shown
	public void ShowLevelSuccess()
	{
		gameObject.GetComponent<AudioSource>().clip = levelCompleteAudio;
		caption_failed.SetActive (false);
		caption_levelcomplete.SetActive (true);
			
		transform.gameObject.SetActive(true);

		NextButton.gameObject.SetActive (true);
		RestartButton.Reset ();

		Debug.Log ("Level Success: " + GameConstants.levelNo + "   " + GameConstants.totalLevels);

		// On the final level there is no next level, so Restart takes Next's position and Next is
		// hidden.
		if(GameConstants.levelNo >= GameConstants.totalLevels - 1){
						RestartButton.gameObject.transform.position= NextButton.gameObject.transform.position;
						NextButton.gameObject.SetActive(false);
				
				}

		GameConstants.homeButtonPressed = true;
	}
	
	//This method is called when mission failed and gameOver dialog is shown
    public void ShowLevelFailed(int state, GameObject targetObject)
	{

		gameObject.GetComponent<AudioSource>().clip = levelFailedAudio;

		if (state == 1) {
			timeupObject.SetActive(true);
			Vector3 scale = timeupObject.transform.localScale;
			timeupObject.transform.eulerAngles = Vector3.zero;
			iTween.PunchScale(timeupObject, iTween.Hash("x", scale.x, "y", scale.y, "z", 1, "time", 1f));
			iTween.ScaleTo(timeupObject, iTween.Hash("x", 0, "y", 0, "z", 1, "time", 0.6f,"delay",2, "easetype", iTween.EaseType.easeInBack));

		} else {
			caption_failed.SetActive (true);
			caption_levelcomplete.SetActive (false);
			SetActive (true);
			Time.timeScale = 0;
		}
		
		NextButton.gameObject.SetActive (false);
		
		RestartButton.transform.position = NextButton.transform.position;
		GameConstants.homeButtonPressed = true;

	}

	public void timeoncomplete(){
		Debug.Log ("OnComplete");
		caption_failed.SetActive(true);
		caption_levelcomplete.SetActive(false);
		transform.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Starts all three buttons at zero size and grows each to its rest scale px/py, with delays of
	/// 0, 0.2 and 0.5 s.
	/// </summary>
	private void AnimateButtons(){
		
		HomeButton.transform.localScale = new Vector3(0,0,1);
		RestartButton.transform.localScale = new Vector3(0,0,1);
		NextButton.transform.localScale = new Vector3(0,0,1);
		
		
		iTween.ScaleTo(HomeButton.gameObject,iTween.Hash("x", HomeButton.px,"y",HomeButton.py,"time",0.4f,"easetype",iTween.EaseType.easeOutBounce));
		iTween.ScaleTo(RestartButton.gameObject,iTween.Hash("x", RestartButton.px,"y",RestartButton.py,"delay", 0.2,"time",0.4f,"easetype",iTween.EaseType.easeOutBounce));
		iTween.ScaleTo(NextButton.gameObject,iTween.Hash("x", NextButton.px,"y",NextButton.py,"delay", 0.5,"time",0.4f,"easetype",iTween.EaseType.easeOutBounce));
		
		return;
	}
}
