// Plain stand-in of the MoPub ad SDK: it shows nothing and says what was asked.
using System;

public enum MoPubAdPosition {
	BottomCenter
}

public static class MoPubAds {
	public static string _bannerAdUnitId = "banner";
	public static string _interstitialOnGpEndId = "interstitialOnGpEnd";
	public static string _interstitialOnExit = "interstitialOnExit";
	public static string _interstitialOnSelectionId = "interstitialOnSelection";
	public static string _interstitialOnVideo = "rewardVideo";

	static void Asked (string what) {
		Console.WriteLine ("MoPub: " + what);
	}

	public static void initBanner (string adUnitId, MoPubAdPosition position) { Asked ("initBanner " + adUnitId + " " + position); }
	public static void showBanner () { Asked ("showBanner"); }
	public static void hideBanner () { Asked ("hideBanner"); }
	public static void loadAd (string adUnitId) { Asked ("loadAd " + adUnitId); }
	public static void showAd (string adUnitId) { Asked ("showAd " + adUnitId); }
	public static void initializeRewardVideo (string adUnitId) { Asked ("initializeRewardVideo " + adUnitId); }
	public static void requestRewardVideo (string adUnitId) { Asked ("requestRewardVideo " + adUnitId); }
	public static void showRewardVideo (string adUnitId) { Asked ("showRewardVideo " + adUnitId); }
}
