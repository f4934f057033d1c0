// Plain stand-in of the Google Analytics plug-in: it sends nothing and says what was logged.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public void LogEvent (string eventCategory, string eventAction, string eventLabel, long value) {
		print ("GoogleAnalytics: LogEvent " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
	}
}
