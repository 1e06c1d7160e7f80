/*
 * Static state shared across scenes: game-over and pause flags, banked cash, current level, mode
 * and ad settings. The fields survive scene reloads because they are static, while Game itself
 * saves totalCash to PlayerPrefs.
 */
using UnityEngine;

public static class GameConstants{
		
	public static bool isGameOver;
	public static bool isGamePaused;
	public static bool isMissionFailed;
	public static bool isMissionCompleted;
	public static bool isCrashed;
	public static bool isShowingObjective;
	public static int totalCash;
	
	public static int ss=20;
    public static int mm;
	
	
	public static GameMode CurrentGameMode=GameMode.CareerMode;
	
	/// <summary>
	/// Zero-based, so levels run from 0 to totalLevels-1.
	/// </summary>
	public static int levelNo;

	public static int totalLevels=15;
	
	public static int selectedCarIndex;

	public static int gamePlayCount = 0;

	public static bool isAdsEnabled = true;

	public static bool homeButtonPressed = false;

	public static bool purchasingWeapon = false;

	/// <summary>
	/// True only when both the removeads and unlocked preferences are 1.
	/// </summary>
	public static bool isRestoreButtonDisabled(){
		return PlayerPrefs.GetInt("removeads")==1 &&
		PlayerPrefs.GetInt("unlocked")==1	;
	}

	public static void DisableAds(){
		PlayerPrefs.SetInt("removeads", 1);
		PlayerPrefs.Save();
		isAdsEnabled = false;
		MoPubAds.destroyBanner();
	}
	
	/// <summary>
	/// Clears the per-level flags and totalCash and restores normal time. levelNo, mode and
	/// gamePlayCount are kept.
	/// </summary>
	public static void Reset(){
		isGameOver=false;
		isCrashed=false;
		isGamePaused=false;
		isMissionFailed=false;
		isMissionCompleted=false;
		totalCash=0;
		Time.timeScale = 1;
		
		return;
		
	}
	
}
