using UnityEngine;

/// <summary>
/// Counts the level's game time; Game clones the scene's Timer object to get its own.
/// </summary>
public class Timer : MonoBehaviour{
	
	private int timeDuration;
	private float elapsedTime;
	private bool isRunning;
	
	public void SetTimeDuration(int duration){
		timeDuration = duration;
	}
	
	public void StartTimer(){
		isRunning = true;
	}
	
	public int GetElapsedTime(){
		return (int)elapsedTime;
	}
	
	public void reset(){
		isRunning = false;
		elapsedTime = 0;
	}
	
	void Update(){
		// deltaTime is scaled, so a pause with timeScale 0 stops the count.
		if(isRunning){
			elapsedTime += Time.deltaTime;
		}
	}
}
