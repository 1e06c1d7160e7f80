using UnityEngine;

/// <summary>
/// The objective of each career level, one a level, as the scene sets them.
/// </summary>
public class Objectives : MonoBehaviour{
	
	public string[] objectiveTitles;
	
	public string GetObjectiveTitle(){
		return objectiveTitles[GameConstants.levelNo];
	}
	
	// Marks this level's objective done; GameConstants.Reset clears it.
	public void NextLevel(){
		GameConstants.isMissionCompleted = true;
	}
}
