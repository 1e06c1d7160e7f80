/*
 * Runs one gameplay level. Start finds the pause, game-over, rate-us and objective dialogs by
 * name, subscribes its handlers to their DialogButton click events, reloads banked cash from
 * PlayerPrefs and starts a Timer. Play is frozen with Time.timeScale 0 and the Controller object
 * disabled while the objective dialog shows, and again while paused. In career mode Update counts
 * the clock down and fails the level at zero. MissionComplete banks the level's cash, unlocks a
 * level and shows the success dialog. Shared state lives in the static GameConstants.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour 
{
	/// <summary>
	/// Countdown clock: mm minutes plus (ss - seconds), where seconds is the timer's elapsed count
	/// and ss grows by 60 each time a minute rolls over.
	/// </summary>
	private int ss ;
	private int mm ;
	private int seconds ;

    public GameObject RaceButton;
    public GameObject BrakeButton;
	
	public GameObject MapCamera;

	private TextMesh text_gametime ;
	private TextMesh text_gamecash ;
	private TextMesh LevelNo;
	
	private int currentCash;
	
	private Timer gameTimer;
	
	private Camera mapHudCamera;

    private PauseDialog pauseDialog;

    private GameOverDialog gameoverDialog;

    private DialogButton pauseButton;

    private GameObject Controllers;

    private GameObject[] paths;

    private ObjectiveDialog objectivesDialog;

    private RateUsDialog rateUsDialog;

	public AudioListener mainCameraAudioListener; 

    /// <summary>
    /// The PlayerPrefs read of totalcash must stay after GameConstants.Reset, which zeroes
    /// totalCash.
    /// </summary>
    void Start()
	{
		mainCameraAudioListener.enabled = true;
		Debug.Log(this.name);

		MoPubAds.hideBanner ();
		
		LevelNo=GameObject.Find("LevelNo").GetComponent<TextMesh>();
		LevelNo.text = "Level "+(GameConstants.levelNo+1);
		
		GameConstants.Reset();

		MoPubAds.loadAd (MoPubAds._interstitialOnGpEndId);

		Time.timeScale=1.0f;

        pauseButton = GameObject.Find("PauseButton").GetComponent<DialogButton>();
        pauseButton.TouchDown_Click_Event +=PauseButtonClickListener;

        pauseDialog = GameObject.Find("PauseDialog").GetComponent<PauseDialog>();
        pauseDialog.ResumeButton.TouchDown_Click_Event +=ResumeButtonClickListener;
        pauseDialog.RestartButton.TouchDown_Click_Event +=RestartButtonClickListener;
        pauseDialog.HomeButton.TouchDown_Click_Event +=HomeButtonClickListener;
        pauseDialog.SetActive(false);
        
        
        Controllers = GameObject.Find("Controller");

        gameoverDialog = GameObject.Find("GameOverDialog").GetComponent<GameOverDialog>();
        gameoverDialog.RestartButton.TouchDown_Click_Event +=RestartButtonClickListener;
        gameoverDialog.NextButton.TouchDown_Click_Event +=NextButtonClickListener;
        gameoverDialog.HomeButton.TouchDown_Click_Event +=HomeButtonClickListener;
		gameoverDialog.SetActive(false);

        rateUsDialog = GameObject.Find("RateUsDialog").GetComponent<RateUsDialog>();
        rateUsDialog.RateUsButton.TouchDown_Click_Event +=RateusButton_OnClickListener;
        rateUsDialog.RateLaterButton.TouchDown_Click_Event +=RateLaterButton_OnClickListener;
        rateUsDialog.SetActive(false);
        

        text_gametime = GameObject.Find("text_gametime").GetComponent<TextMesh>();
		text_gamecash = GameObject.Find("text_gamecash").GetComponent<TextMesh>();


        GameObject.Find("Black").renderer.material.color=new Color(0f,0f,0f,0f);

		// Starting clock is 5 minutes plus 1 second (301 s). The last of the 15 levels, levelNo
		// 14, gets 5:21 (321 s).
		mm = 5;
		ss = 1;

		if(GameConstants.levelNo+1==15) {
			mm = 5; ss = 21;	
		}
		
		GameConstants.totalCash = PlayerPrefs.GetInt("totalcash",0);
        
		text_gamecash.text=GameConstants.totalCash + "";
			
		currentCash=0;
			
		// CreateTimer clones the scene's Timer object and passes 4 to its SetTimeDuration.
		gameTimer = CreateTimer(4);
        gameTimer.StartTimer();
        
        mapHudCamera = GameObject.Find("Map HUD Camera").GetComponent<Camera>();
        mapHudCamera.enabled = false;

        objectivesDialog = GameObject.Find("ObjectiveDialog").GetComponent<ObjectiveDialog>();
        // The objective dialog opens last, freezing time and controls until its cross button is
        // pressed.
        objectivesDialog.SetActive(true);
        ShowObjectiveDialog();

		GameConstants.homeButtonPressed = false;

		//Analytics
		GoogleAnalyticsV4.getInstance().LogScreen("Gameplay");

		MoPubAds.initBanner (MoPubAds._bannerAdUnitId, MoPubAdPosition.TOP_LEFT);
		MoPubAds.loadAd (MoPubAds._interstitialOnGpEndId);

    }
    /// <summary>
    /// Subscribes CrossButtonClick, fills the title from the Objectives object and freezes play.
    /// CrossButtonClick undoes these steps and also turns on the map HUD camera, which Start left
    /// off.
    /// </summary>
    public void ShowObjectiveDialog(){
    Objectives objScript = GameObject.Find("Objectives").GetComponent<Objectives>();   
	objectivesDialog.CrossButton.TouchDown_Click_Event+=CrossButtonClick;
	objectivesDialog.SetText(objScript.GetObjectiveTitle());
	Controllers.SetActive(false);
	Time.timeScale = 0;
	}
	
	public void CrossButtonClick(GameObject sender){
	this.mapHudCamera.enabled = true;
    objectivesDialog.SetActive(false);
	Controllers.SetActive(true);
	Time.timeScale = 1;
	}
	
	public void SetCash(int cash)
	{
		this.currentCash+=cash;
		// The display shows this level's cash; totalCash is banked in MissionComplete.
		text_gamecash.text=currentCash+"";

	}
	
    void Update()
	{

		// The clock runs only in career mode, before game over, and while the pause button object
		// is active.
		if (!GameConstants.isGameOver && pauseButton.gameObject.activeSelf 
		    && (GameConstants.CurrentGameMode==GameMode.CareerMode )) {
		CalculateTime();
		// Seconds are not zero-padded. With mm=5, ss=1 and 1 second elapsed, CalculateTime rolls
		// to mm=4 and ss=61, and the label reads 4:60.
		text_gametime.text=mm+":"+(ss-seconds);
		text_gamecash.text=currentCash+"";
			
			// This is true only once mm is 0, since CalculateTime keeps ss-seconds above zero
			// while minutes remain. Setting isGameOver stops this block on later frames, so the
			// failure path runs once.
			if( (mm+(ss-seconds)<=0) ){
			    Controllers.SetActive(false);
			    GameConstants.isGameOver=true;
				
				gameoverDialog.time.text=text_gametime.text+"";
				gameoverDialog.cash.text=currentCash+"";
                gameoverDialog.ShowLevelFailed(1, this.gameObject);
			    // State 1 plays the time-up animation first; the dialog itself appears after 3
			    // seconds through timeoncomplete.
			    StartCoroutine(timeoncomplete(3.0f));
			MissionFailed();
			}
		}
		
		if(Input.GetKeyUp(KeyCode.Escape)){
		if(Application.platform == RuntimePlatform.Android){
		}
		
		}
	}
	IEnumerator timeoncomplete(float time){
    yield return new WaitForSeconds(time);
	
	gameoverDialog.timeoncomplete();
	}
	/// <summary>
	/// When time is up, this leaves mm at 0 with a non-positive remainder, which Update tests for.
	/// </summary>
	public void CalculateTime()
	{
		seconds = gameTimer.GetElapsedTime();
		
		int secondsLeft = ss-seconds;
		
		  // A long frame can skip past zero, so every minute that has run out rolls over.
		  while(secondsLeft<=0){
	    	if(mm!=0){
				ss+=60;
				mm--;
				secondsLeft+=60;
				}else{
				return;
				}
			}
	}

	/// <summary>
	/// Banks currentCash into totalCash and saves it together with the unlocked-level count.
	/// currentCash is cleared only after the dialog texts are filled. The interstitial ad is
	/// skipped when the remove-ads preference is 1.
	/// </summary>
	public void MissionComplete()
	{
		GameConstants.totalCash+=currentCash;
		
		Debug.Log(GameConstants.totalCash);

		Objectives objScript = GameObject.Find("Objectives").GetComponent<Objectives>();
		objScript.NextLevel();
		GameConstants.isGameOver=true;

		Debug.Log(GameConstants.levelNo);
		
		// Uses levelNo as left by Objectives.NextLevel. The stored count only grows, and it reads
		// as 0 when never set.
		if(PlayerPrefs.GetInt("unlockedlevels") <= GameConstants.levelNo+1)
		{
			PlayerPrefs.SetInt("unlockedlevels", GameConstants.levelNo + 1);
		}
		PlayerPrefs.SetInt("totalcash" ,GameConstants.totalCash);
		PlayerPrefs.Save();
		
		gameoverDialog.ShowLevelSuccess();
		gameoverDialog.time.text=text_gametime.text+"";
		
		gameoverDialog.cash.text=currentCash+"";
		gameoverDialog.total_cash.text=GameConstants.totalCash+"";
		currentCash=0;
		
		this.ShowRateUsDialog();

		// gamePlayCount stops counting at 2.
		if(GameConstants.gamePlayCount <= 1){
			GameConstants.gamePlayCount++;
		}

		if(PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs, 0) != 1){
			Debug.Log("Mission Complete AD shown");
			MoPubAds.showBanner ();
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
		}
			
		mapHudCamera.enabled = false;
	}
	
	/// <summary>
	/// Fills the failure texts, clears the level's cash without banking it, and shows ads unless
	/// they are removed.
	/// </summary>
	public void MissionFailed()
	{
		
		gameoverDialog.time.text=text_gametime.text+"";
		gameoverDialog.cash.text=currentCash+"";
		currentCash=0;
		if(GameConstants.gamePlayCount <= 1){
			GameConstants.gamePlayCount++;
		}

		if(PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs, 0) != 1){
			Debug.Log("Game Over AD shown");
			MoPubAds.showBanner ();
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
		}
		mapHudCamera.enabled = false;
	}


    public void PauseButtonClickListener(GameObject sender)
    {
        Time.timeScale = 0;
        pauseDialog.SetActive(true);
        Controllers.SetActive(false);

        mapHudCamera.enabled=false;
    }

    public void ResumeButtonClickListener(GameObject sender)
    {
        pauseDialog.SetActive(false);
        Controllers.SetActive(true);
        Time.timeScale = 1; 
        mapHudCamera.enabled=true;
    }

    public void HomeButtonClickListener(GameObject sender)
    {
		Time.timeScale=1.0f;

		// Only the pause dialog's home button, named HomeButton_Pause, triggers an ad; the
		// game-over one goes straight to the menu.
		if(PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs, 0) != 1 && sender.name == "HomeButton_Pause"){
			Debug.Log("Home button ad shown");
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
		}


		Application.LoadLevel("MainMenu");
		
	}
	

	/// <summary>
	/// Reloads the current scene. The same ad rule applies, keyed on the pause dialog's restart
	/// button name. In career mode the timer restarts and controls stay off, while other modes
	/// re-enable controls.
	/// </summary>
	public void RestartButtonClickListener(GameObject sender)
	{
		Debug.Log("Restart()");

		if(PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs, 0) != 1 && sender.name == "RestartButton_Pause"){
			Debug.Log("Restart button ad shown");
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
		}

		Application.LoadLevel(Application.loadedLevel);

		Time.timeScale=1;
		
		GameConstants.Reset();
		
		gameoverDialog.SetActive(false);
		pauseDialog.SetActive(false);
		
		gameTimer.reset();
		
		currentCash=0;
		if(GameConstants.CurrentGameMode!=GameMode.CareerMode){
			Controllers.SetActive(true);
			this.MoveToNextLevel();
		}
		else{
			
			this.rigidbody.isKinematic=false;
			gameTimer.StartTimer();
		    Controllers.SetActive(false);
			
		}
		
		
	}

    public void NextButtonClickListener(GameObject sender)
    {
		Time.timeScale=1;
		
		GameConstants.Reset();
		
		
		// Advances the level, then reloads the scene so that Start builds it from the new levelNo.
		GameConstants.levelNo++;
		
		// levelNo is zero-based, so it is capped at the last level, totalLevels-1.
		if(GameConstants.levelNo>=GameConstants.totalLevels){
			GameConstants.levelNo=GameConstants.totalLevels-1;
		}
		
		gameTimer.reset();
		
		MoveToNextLevel();

		currentCash=0;
		gameoverDialog.SetActive(false);
		pauseDialog.SetActive(false);
		
		Controllers.SetActive(false);
	

		Application.LoadLevel(Application.loadedLevel);
    }
	
	public void MoveToNextLevel(){
		
			
	}
	
	/// <summary>
	/// Toggles the rateus preference on each completion, so the dialog appears on every second
	/// completed level. The first completion stores 1; the next sees 1, resets it to 0, and shows
	/// the dialog with the game-over buttons disabled.
	/// </summary>
	public void ShowRateUsDialog(){
		if(PlayerPrefs.GetInt("rateus",0)==1)
		{
			PlayerPrefs.SetInt("rateus", 0);
			gameoverDialog.Disable();
			rateUsDialog.SetActive(true);
		}
		else
		{
	 		PlayerPrefs.SetInt("rateus", 1);
	 	}
	 	
	 	PlayerPrefs.Save();		
	}


   public void RateusButton_OnClickListener(GameObject sender){
		Application.OpenURL("market://details?id="+AGameUtils.PACKAGE_NAME);
    }
    
    /// <summary>
    /// Closes the prompt, re-enables the game-over buttons that ShowRateUsDialog disabled, and
    /// resets the toggle so the next prompt is two completions away.
    /// </summary>
    public void RateLaterButton_OnClickListener(GameObject sender){
		

		rateUsDialog.SetActive(false);
		gameoverDialog.Enable();
		
		PlayerPrefs.SetInt("rateus", 0);
		PlayerPrefs.Save();		
	
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GoogleAnalyticsV4.getInstance().LogScreen("Not Now Button Click");
		}
    }
	
	/*Create a TimerObject*/
    Timer CreateTimer(int delay_) {
        
        // Instantiates a copy of the scene object named Timer at the origin, giving this level its
        // own Timer component.
        GameObject timer = (GameObject)Instantiate(GameObject.Find("Timer"), Vector3.zero, Quaternion.identity);
        Timer t = (Timer)timer.GetComponent("Timer");
        t.SetTimeDuration(delay_);
        return t;
    }

}

/// <summary>
/// Read through GameConstants.CurrentGameMode; only CareerMode runs the countdown.
/// </summary>
public enum GameMode{
	CareerMode,
	ChallengeMode,
	MultiplayerMode
}
