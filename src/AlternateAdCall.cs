/// <summary>
/// Forwards an interstitial request for a placement to MelrovikAds.getInterestitial.
/// </summary>
public static class AlternateAdCall {

	public static void CallInterstitialAd (string placement)
	{
		GssAdSdk.MelrovikAds.getInterestitial (placement);
	}
}
