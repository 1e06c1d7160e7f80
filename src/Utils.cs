using UnityEngine;

/// <summary>
/// Turns a size in the 960x640 design resolution into pixels of the current screen.
/// </summary>
public class Utils{
	
	public static float getX(float x){
		return x*Screen.width/960f;
	}
	
	public static float getY(float y){
		return y*Screen.height/640f;
	}
}
