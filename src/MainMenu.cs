/*
 * Runs the main menu. On start it logs the screen, requests an interstitial ad and begins polling
 * Chartboost for an interstitial. Its buttons play a tap sound while the Sound preference is 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;



public class MainMenu : MonoBehaviour
{
	public GameObject SoundBtn;
	public	GameObject LoadingImg;
	public Texture[] SoundText;
	AudioSource btnTap;
	void Start ()
	{
	
		btnTap = GameObject.Find ("BtnTap").GetComponent<AudioSource> ();
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			
		}
		GssAdSdk.MelrovikAds.logScreen ("Main Menu");
		AlternateAdCall.CallInterstitialAd("MainMenu");
		// Polls after 0.1 s and then every 0.4 s until callChartAds shows an ad and cancels
		// itself. Each miss asks the SDK to cache one.
		InvokeRepeating ("callChartAds",0.1f,0.4f);
	}

	void callChartAds()
	{
		if (ChartboostSDK.Chartboost.hasInterstitial (ChartboostSDK.CBLocation.Default)) {
			ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
			CancelInvoke ("callChartAds");
		} else {
			ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Default);
		}
	}

	public void PlayBtnPressed ()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		LoadingImg.SetActive(true);
		AlternateAdCall.CallInterstitialAd ("LevelSelection");
		// Scene 1 loads two seconds later, with the loading image shown meanwhile.
		StartCoroutine (wait ());
	}

	IEnumerator wait ()
	{
		yield return new WaitForSeconds (2);
		Application.LoadLevel (1);
	}

	public void RateBtnPressed ()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.horsestunts.truck.transporter");
	}

	public void MoreGameBtnPressed ()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	public void SoundBtnPressed ()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		// The tap sound plays before the toggle, so it is heard when turning sound off. Texture 0
		// marks off and texture 1 marks on.
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			PlayerPrefs.SetInt ("Sound", 0);
			SoundBtn.GetComponent<RawImage> ().texture = SoundText [0];
		} else {
			PlayerPrefs.SetInt ("Sound", 1);
			SoundBtn.GetComponent<RawImage> ().texture = SoundText [1];
		}

	}
}
