/*
 * Static string slots for ad, analytics and app identity settings; none has an initializer, so
 * each is null until assigned.
 */
using UnityEngine;

namespace SelteMex{
	public class AdIDs{
		public static string AdmobBannerID;
		public static string AdmobInterID;
		public static string LeadboltAppTrackerID;
		public static string HeyZapPublisherKey;
		public static string FlurryID;
		public static string PackageName;
		public static string GoogleAnalyticsID;
		public static string AppName;
		public static string AppBundleID;
		public static string UnityAdID;
		public static string StartAppID;
	}
}
