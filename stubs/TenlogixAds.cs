// Plain stand-in of the SelteMex ad SDK (TenlogixAds, NetworkHandler): no ad server here, so it shows nothing and says what was asked.
using System;

namespace SelteMex {
	public static class TenlogixAds {
		public static bool tenlogixAdsSdk_initialized;
		public const string ScreenOrientation_Landscape = "landscape";
		static string settings;

		public static void setConfig (bool testMode, string packageName, string appName, string version, NetworkHandler networkHandler, string orientation) {
			settings = packageName + " \"" + appName + "\" " + version + " " + orientation + (testMode ? " test" : "");
			Console.WriteLine ("TenlogixAds: setConfig " + settings);
			networkHandler.RequestConfig ();
		}

		public static void init (string config) {
			Console.WriteLine ("TenlogixAds: init " + settings + " with " + (config ?? "no config"));
			tenlogixAdsSdk_initialized = true;
		}
	}

	public class NetworkHandler {
		PELDERIXNetworkHandlerDelegate networkDelegate;

		public NetworkHandler (PELDERIXNetworkHandlerDelegate networkDelegate) {
			this.networkDelegate = networkDelegate;
		}

		// Asks for the ad config; with no ad server here the answer is always a failure.
		internal void RequestConfig () {
			Console.WriteLine ("NetworkHandler: no ad server here");
			networkDelegate.NetworkCallFailure ("no ad server here");
		}
	}
}
