/*
 * Runs a horse hurdle level from the saved level number: it counts the level's hurdles, ends in
 * success when all are cleared, and ends in failure after too many hits. Success and failure both
 * stop control, then after a delay slide in a result panel and ask the "UnityAds" object to show a
 * video. Button handlers play a tap sound when the "Sound" setting is 1, and either load scenes or
 * pause by setting Time.timeScale to 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HorseLevelManager : MonoBehaviour {

	public enum HorseState{
		None,
		InGame,
		LevelSuccess,
		LevelFail

	}
	public GameObject[] Horses;
	public GameObject Horse;
	public GameObject[] Levels;
	private GameObject CurrentLevelObject;
	/// <summary>
	/// Three hits are tolerated; the fourth one fails the level.
	/// </summary>
	private int hitChances = 3;
	private int hurdleCount;
	public int CurrentLevelNum;
	public int CurrentHorseNumber;
	AudioSource btnTap;
	public GameObject controller;
	public Text hitChanceText;
	public HorseState horseState;
	public GameObject LevelSuccessPanel;
	public GameObject LevelFailPanel;
	public GameObject PausePanel;
	public GameObject StartCam;
	public GameObject MainCam;
	bool CanShowEndCam;
	bool canShowEndpopup;
	public Text CoinsText;

	void Awake ()
	{
		// Time.timeScale carries over between scene loads, so a reload or scene change made while
		// paused would otherwise stay frozen.
		Time.timeScale = 1f;
		GssAdSdk.MelrovikAds.logScreen("Horse Stunts Screen");
		horseState = HorseState.InGame;
		btnTap = GameObject.Find ("BtnTap").GetComponent<AudioSource> ();
		// 1-based with a default of 1, so saved level 4 selects Levels[3].
		CurrentLevelNum = PlayerPrefs.GetInt("CurrentLevel",1);
		CurrentHorseNumber = 1;
		CurrentLevelObject = Levels [CurrentLevelNum - 1];
		Horse = Horses [CurrentHorseNumber - 1];
		print (Horse.name);
		Horse.SetActive (true);
		Horse.GetComponent<HorseMove> ().canMove = true;
		// Only direct children named "Hurdle" count toward the success total.
		foreach (Transform t in CurrentLevelObject.transform) {
			if(t.gameObject.name == "Hurdle"){ 
				hurdleCount ++;
			}
		}
		CurrentLevelObject.SetActive (true);
		print ("Hurdle Count "+hurdleCount);
		print ("Hit Chances"+hitChances);
		CoinsText.text = PlayerPrefs.GetInt("Coins",0).ToString();
	}
	
	// Update is called once per frame
	void Update () {
		if (horseState == HorseState.LevelSuccess) {
			// Orbits 1 degree per frame around the horse, so the speed follows the frame rate.
			MainCam.transform.RotateAround(Horse.transform.position, Vector3.up, 1f);
			MainCam.transform.LookAt(Horse.transform);
		}
	}

	public void StartCamDone(){
		StartCam.SetActive (false);
	}
	public void HurdleDone(){
		hurdleCount --;
		if (hurdleCount <= 0) {
			print("CHECK LEVEL END");
			StartCoroutine("callLevelSuccess");
		}
	}

	public void UpdateCoins(){
		CoinsText.text = PlayerPrefs.GetInt("Coins",0).ToString();
	}
	/// <summary>
	/// Waits 2 seconds before stopping the horse. Turning off the follow script hands the camera to
	/// the orbit in Update.
	/// </summary>
	IEnumerator callLevelSuccess(){
		yield return new WaitForSeconds(2f);
		horseState = HorseState.LevelSuccess;
		Horse.GetComponent<HorseMove>().canMove = false;
		MainCam.GetComponent<SmoothFollowCSharp>().enabled = false;
		LevelSuccess ();
		
	}

	/// <summary>
	/// Trace: hitChances goes 3→2→1 with the plain text shown, 0 shows the last-chance warning, and
	/// -1 fails. Each hit shows the text for 1 second.
	/// </summary>
	public void HurdleHit(){
		print ("HURDLE HIT");
		hitChances --;
		if (hitChances == 0) {
			hitChanceText.text = "Becareful!!!! Last Chance";
		}
		hitChanceText.gameObject.SetActive (true);
		StartCoroutine ("DisableChanceText");
				 
				if(hitChances <0){
				LevelFail();	
			}
	}

	IEnumerator DisableChanceText(){
		yield return new WaitForSeconds (1f);
		hitChanceText.gameObject.SetActive (false);
	}
	public void LevelSuccess()
	{  
		print ("=============LEVEL SUCCESS=============");
		// UnlockedLevel is only ever raised: finishing level 2 while it holds 2 stores 3, and a
		// missing key reads as 0.
		if ((CurrentLevelNum + 1) > PlayerPrefs.GetInt ("UnlockedLevel")) {
			PlayerPrefs.SetInt ("UnlockedLevel", CurrentLevelNum + 1);
		}
		controller.SetActive (false);
		StartCoroutine("ShowAdSuccess");
	}
	public void LevelFail(){
		controller.SetActive (false);
		horseState = HorseState.LevelFail;
		Horse.GetComponent<HorseMove> ().canMove = false;
	    LevelFailPanel.GetComponent<TweenPosition> ().PlayForward ();
				StartCoroutine("ShowAdFail");


	}

	public void NextLevel (){
		if (PlayerPrefs.GetInt("Sound") == 1){
			btnTap.Play ();
		}
		Application.LoadLevel (3);
	}

	public void ResumeBtn(){

		if (PlayerPrefs.GetInt("Sound") == 1){
			btnTap.Play ();
		}
		controller.SetActive(true);
		Time.timeScale = 1f;
		PausePanel.GetComponent<TweenPosition> ().PlayReverse ();
	}

	public void RestartLevel(){
		if (PlayerPrefs.GetInt("Sound") == 1){
			btnTap.Play ();
		}
		Application.LoadLevel (Application.loadedLevel);
	}

	public void PauseBtnPressed(){
		if (PlayerPrefs.GetInt("Sound") == 1){
			btnTap.Play ();
		}
		controller.SetActive(false);
		// A time scale of 0 also holds WaitForSeconds coroutines and time-based motion until
		// ResumeBtn restores 1.
		Time.timeScale = 0f;
		PausePanel.GetComponent<TweenPosition> ().PlayForward ();
		AlternateAdCall.CallInterstitialAd("Pause");
	}

	public void MainMenu(){
		if (PlayerPrefs.GetInt("Sound") == 1){
			btnTap.Play ();
		}
		Application.LoadLevel (0);
	}

	public void JumpBtnPressed(){
		Horse.GetComponent<HorseMove>().jumpPressed();
	}

	/// <summary>
	/// Waits 6 seconds of scaled time, shows the panel, then 0.1 seconds later sends ShowUnityVideo
	/// to the object named "UnityAds"; GameObject.Find returns null if no such object is active.
	/// </summary>
	IEnumerator ShowAdSuccess(){
		yield return new WaitForSeconds(6f);
		LevelSuccessPanel.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(.1f);

		GameObject.Find("UnityAds").SendMessage("ShowUnityVideo");

	}

	IEnumerator ShowAdFail(){
		yield return new WaitForSeconds(6f);
		LevelFailPanel.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(.1f);
		GameObject.Find("UnityAds").SendMessage("ShowUnityVideo");

	}
}
