// Stand-in for the Google Analytics service (not rebuilt here): a logged screen is printed through
// Debug.Log.
using UnityEngine;

public class GoogleAnalyticsV4 {
	private static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

	public static GoogleAnalyticsV4 getInstance() { return instance; }

	public void LogScreen(string title) { Debug.Log("Analytics: screen " + title); }
}
