/*
 * Turns a sprite with a 3D collider into a pressable button. Each frame it raycasts from the HUD
 * camera at the touch or mouse position. While the button is held, it shrinks and swaps to the
 * pressed sprite. When released over the same collider, it raises TouchDown_Click_Event with its
 * GameObject. Start first rescales and repositions it for the current screen against the reference
 * size in DefaultScreenWidth and DefaultScreenHeight, then records that result as the rest scale
 * and position. Dialogs call SetActive to stop all input handling, and SetDisable to suppress the
 * press feedback.
 */
using UnityEngine;


public class DialogButton : MonoBehaviour{
	/// <summary>
	/// Sprite shown at rest, while texture2 is shown while pressed; both are applied only when
	/// hasTexture is set.
	/// </summary>
	public Sprite texture1;
	public Sprite texture2;
	private bool isTouchDown;
	public bool hasTexture;
	private bool disabled;
	private bool isActive=true;
	private SpriteRenderer render;
	 public Camera cam;
	/// <summary>
	/// Holds this button's own transform from press until release, and null otherwise.
	/// </summary>
	private Transform selected;
	private Vector3  oldPosition;
	private Vector3 oldScale;
	/// <summary>
	/// Amount subtracted from the rest scale while pressed; for example, a rest x scale of 1.5 with
	/// offsetX 0.5 animates to 1.0.
	/// </summary>
	public float offsetX=0.5f;
	public float offsetY=0.5f;
	/// <summary>
	/// Rest scale captured in Start after the multiresolution adjustment. Release animations return
	/// to these values, and GameOverDialog grows buttons back up to them.
	/// </summary>
	public float px;
	public float py;
	public int Tagging;
	
	public bool maintainAspectRation;
	public bool MultiresPosition=true;
	public bool MultiresScale=true;
	
	public int DefaultScreenHeight=640;
	public int DefaultScreenWidth=960;
	
	public event System.Action<GameObject> TouchDown_Click_Event;
	
	/// <summary>
	/// Order matters: the rest scale and position are read only after makeMultiresolution, so Reset
	/// and the release animation restore the adjusted size, not the authored one. Without an
	/// assigned camera it uses the object tagged HUDCamera.
	/// </summary>
	void Start () {
	
	if(cam == null) {
		cam = GameObject.FindGameObjectWithTag("HUDCamera").GetComponent<Camera>();
	}
	
	if(MultiresScale && MultiresPosition){
		makeMultiresolution(true,true);
	}else if(MultiresPosition){
		makeMultiresolution(false,true);
	}else if(MultiresScale){
		makeMultiresolution(true,false);
	}
	
	px=transform.localScale.x;
	py=transform.localScale.y;	
	oldPosition = transform.position;
	oldScale = transform.localScale;
	
	render=gameObject.GetComponent<SpriteRenderer>();
	}
	
	/// <summary>
	/// Snaps back to the position and scale recorded at the end of Start, cancelling any leftover
	/// press shrink.
	/// </summary>
	public void Reset(){
	transform.position = oldPosition;
	transform.localScale = oldScale;
	}
	
	public void SetActive(bool s){
		isActive = s;
	}
	public bool GetActive(){
		return isActive;
	}

	public void SetDisable(bool s){
		disabled = s;
	}
	
	public bool isDisabled(){
		return disabled;
	}
	
	public void Normal(){
		if(hasTexture){
			render.sprite = texture1;
		}
	}
	
	public void Selected(){
		if(hasTexture){
			render.sprite = texture2;
		}
	}
	
	/// <summary>
	/// Android reads every touch, and other platforms the left mouse button; both follow the same
	/// press, hold and release sequence and cast only 100 units. A press starts only when the ray
	/// hits this button's own collider. The click fires only if the release ray still hits the
	/// selected transform, so dragging off before releasing cancels it. The event is raised even
	/// while disabled, since disabled gates only the sprite and scale feedback.
	/// </summary>
	void Update () {
	 if(isActive){
	 // Replaced per touch on Android; used as is for the mouse.
	 Ray ray = cam.ScreenPointToRay ( Input.mousePosition );
	   RaycastHit hit;
	if(Application.platform == RuntimePlatform.Android){
	for( int i=0; i<Input.touchCount; i++){
	
		Touch touch = Input.GetTouch (i);
		
		ray = cam.ScreenPointToRay(touch.position);
		if ( touch.phase == TouchPhase.Began &&  Physics.Raycast ( ray, out hit, 100) && hit.collider.transform == transform ) {  
		 		selected = transform;
		 			isTouchDown=true;
		 			if(!disabled){
		 				if(hasTexture){
							render.sprite = texture2;
						}
						iTween.ScaleTo(gameObject,iTween.Hash("x", px-offsetX,"y",py-offsetY,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic));
						}
	  	}
	  	 // Hold and release form one if/else chain, so a release is examined only when this hold
	  	 // condition fails.
	  	 if ( touch.phase == TouchPhase.Moved  && selected && !disabled) {
		 if (Physics.Raycast ( ray, out hit, 100)  && selected == hit.collider.transform) {  
				if(isTouchDown){
  				if(hasTexture){
					render.sprite = texture2;
					}
					iTween.ScaleTo(gameObject,iTween.Hash("x", px-offsetX,"y",py-offsetY,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic));
					}else{
					iTween.ScaleTo(gameObject,iTween.Hash("x", px,"y",py,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic));
					}
				}    
		 }else if ( touch.phase == TouchPhase.Ended  && selected){
		 	
		 		if(isTouchDown){
		 		isTouchDown=false;
		 		if(!disabled){
				iTween.ScaleTo(gameObject,iTween.Hash("x", px,"y",py,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic));
  					if(hasTexture){
  						render.sprite = texture1;
  					}
				}
				}
				// The null check keeps a button with no listeners from throwing. The sender is
				// this GameObject, which Game tells apart by name.
				if ( Physics.Raycast ( ray,out hit,100) && TouchDown_Click_Event != null && selected == hit.collider.transform ) {  
		 					TouchDown_Click_Event(gameObject);
		 		}
		 		selected=null;
	     }	
	}
	}else{
	     if ( Input.GetMouseButtonDown (0) &&  Physics.Raycast ( ray, out hit, 100) && hit.collider.transform == transform ) {  
		 		selected = transform;
		 			isTouchDown=true;
		 			if(!disabled){
		 				if(hasTexture){
							render.sprite = texture2;
						}
						iTween.ScaleTo(gameObject,iTween.Hash("x", px-offsetX,"y",py-offsetY,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic));
						}
	  	}
	  	 if ( Input.GetMouseButton (0) && selected && !disabled) {
		 if (Physics.Raycast ( ray, out hit, 100)  && selected == hit.collider.transform) {  
				if(isTouchDown){
  				if(hasTexture){
					render.sprite = texture2;
					}
					iTween.ScaleTo(gameObject,iTween.Hash("x", px-offsetX,"y",py-offsetY,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic));
					}else{
					iTween.ScaleTo(gameObject,iTween.Hash("x", px,"y",py,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic));
					}
				}    
		 }else if ( Input.GetMouseButtonUp (0) && selected){
		 	
		 		if(isTouchDown){
		 		isTouchDown=false;
		 		if(!disabled){
				iTween.ScaleTo(gameObject,iTween.Hash("x", px,"y",py,"time",0.4f,"easetype",iTween.EaseType.easeOutElastic));
  					if(hasTexture){
  						render.sprite = texture1;
  					}
				}
				}
				if ( Physics.Raycast ( ray, out hit, 100)  && TouchDown_Click_Event != null && selected == hit.collider.transform ) {  
		 					TouchDown_Click_Event(gameObject);
		 		}
		 		selected=null;
	     }	
	 }
	 }
	}
	
	Rect createRect(){
		return new Rect (cam.WorldToScreenPoint (transform.position).x-Utils.getX(render.sprite.rect.width)/2f, Screen.height - cam.WorldToScreenPoint (transform.position).y - Utils.getY(render.sprite.rect.height)/2f,Utils.getX(render.sprite.textureRect.width),Utils.getY(render.sprite.textureRect.height));
	}
	
	/// <summary>
	/// Multiplies by (DefaultScreenHeight/DefaultScreenWidth)*(Screen.width/Screen.height). For a
	/// 960x640 reference on a 1280x720 screen that is 0.667*1.778 ≈ 1.185, so an x scale of 1
	/// becomes about 1.185. Without maintainAspectRation only the x scale changes; with it, y gets
	/// the same factor. Position scaling moves only local x.
	/// </summary>
	public void makeMultiresolution(bool MultiresScale,bool MultiresPosition){
		 float CurrentScreenWidth=Screen.width;
		 float CurrentScreenHeight=Screen.height;
		 
		 float scalex=transform.localScale.x;
		 float scaley=transform.localScale.y;
		 
		 float scalex1=scalex*DefaultScreenHeight/DefaultScreenWidth*CurrentScreenWidth/CurrentScreenHeight;
	     
	     float scaley1=scaley*DefaultScreenHeight/DefaultScreenWidth*CurrentScreenWidth/CurrentScreenHeight;
		 if(MultiresScale){
			if(!maintainAspectRation){
	       		transform.localScale= new Vector3(scalex1,transform.localScale.y,transform.localScale.z); 
	     	}else{
	       		transform.localScale= new Vector3(scalex1,scaley1,transform.localScale.z); 
	     	}
	     }
	     
	   
	   if(MultiresPosition){
			float posx = transform.localPosition.x*DefaultScreenHeight/DefaultScreenWidth*CurrentScreenWidth/CurrentScreenHeight;
	       transform.localPosition = new Vector3(posx,transform.localPosition.y,transform.localPosition.z); 
		}
   }
		
}
