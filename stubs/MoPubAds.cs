// Stand-in for the MoPub ad service (not rebuilt here): each call prints what the service would do
// through Debug.Log. _RemoveAdPrefs is the pref that GameConstants.DisableAds sets.
using UnityEngine;

public enum MoPubAdPosition { TOP_LEFT }

public static class MoPubAds {
	public const string _interstitialOnGpEndId = "interstitial-gameplay-end";
	public const string _bannerAdUnitId = "banner-gameplay";
	public const string _RemoveAdPrefs = "removeads";

	public static void initBanner(string adUnitId, MoPubAdPosition position) { Debug.Log("Ads: banner " + adUnitId + " at " + position); }
	public static void showBanner() { Debug.Log("Ads: banner shown"); }
	public static void hideBanner() { Debug.Log("Ads: banner hidden"); }
	public static void destroyBanner() { Debug.Log("Ads: banner destroyed"); }
	public static void loadAd(string adUnitId) { Debug.Log("Ads: interstitial " + adUnitId + " loaded"); }
	public static void showAd(string adUnitId) { Debug.Log("Ads: interstitial " + adUnitId + " shown"); }
}
