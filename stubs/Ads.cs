// Stand-in for the ad services (GssAdSdk, ChartboostSDK, UnityAds), which are not reachable here:
// it prints what the game asks of them. The cross-promotion package list that the ad service would
// send is read from the environment variable CROSS_PROMO_PACKAGES.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GssAdSdk {

	public static class MelrovikAds {
		// The '*'-separated package list, null while the service has sent none.
		public static string CrossPromoPackages => Environment.GetEnvironmentVariable ("CROSS_PROMO_PACKAGES");

		public static void logScreen (string screen) => Debug.Log ("Ads: screen " + screen);
		public static void getInterestitial (string placement) => Debug.Log ("Ads: interstitial at " + placement);
		public static void getBanner (string placement, int position, bool show) => Debug.Log ("Ads: banner at " + placement);
		public static void destroyBanners () => Debug.Log ("Ads: banners removed");
	}

	public static class UtilsPelderixSdk {
		public static void Log (string message) => Debug.Log (message);
	}
}

namespace ChartboostSDK {

	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation ();
	}

	public static class Chartboost {
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation> ();

		public static bool hasInterstitial (CBLocation location) => cached.Contains (location);

		public static void cacheInterstitial (CBLocation location)
		{
			cached.Add (location);
			Debug.Log ("Chartboost: interstitial cached");
		}

		public static void showInterstitial (CBLocation location)
		{
			cached.Remove (location);
			Debug.Log ("Chartboost: interstitial shown");
		}
	}
}

public class UnityAds : MonoBehaviour {
	public void ShowUnityVideo () => Debug.Log ("UnityAds: video ad shows");
}
