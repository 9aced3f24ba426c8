/*
 * Builds the level select screen from the first ten children of LevelBtnParent. The stored
 * "UnlockedLevel" value (default 1) decides which ones can be clicked. A level button press plays
 * a tap sound if sound is on, makes ad calls, shows the loading object, saves the chosen level and
 * loads scene 4. The back button loads scene 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {



	public GameObject LevelBtnParent;
	GameObject[] LevelButtons ;

	int UnlockedLevel;
	AudioSource btnTap;
	public GameObject Loading;

	// Use this for initialization
	void Start ()
	{
		GssAdSdk.MelrovikAds.logScreen ("Level Selection");
		btnTap = GameObject.Find ("BtnTap").GetComponent <AudioSource>();
		UnlockedLevel = PlayerPrefs.GetInt ("UnlockedLevel",1);


		LevelButtons = new GameObject[10];
		// GetChild throws if LevelBtnParent has fewer than ten children.
		for(int i = 0 ; i < 10 ; i++)
		{
			LevelButtons[i] = LevelBtnParent.transform.GetChild(i).gameObject;
			// For example, UnlockedLevel 3 enables indices 0 to 2 and shows the first child, the
			// lock overlay, on the rest.
			if(i + 1 <= UnlockedLevel)
			{
				LevelBtnParent.transform.GetChild(i).gameObject.GetComponent <Button>().interactable = true;
				LevelBtnParent.transform.GetChild(i).gameObject.transform.GetChild (0).gameObject.SetActive(false);
			}
			else
			{
				LevelBtnParent.transform.GetChild(i).gameObject.GetComponent <Button>().interactable = false;
				LevelBtnParent.transform.GetChild(i).gameObject.transform.GetChild (0).gameObject.SetActive(true);
			}
		}
			
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LevelSelectBtnPressed(int levelno)
	{
				// A missing "Sound" key reads as 0, which means silent.
				if (PlayerPrefs.GetInt ("Sound") == 1) {
						btnTap.Play ();
				}
		
		GssAdSdk.MelrovikAds.getInterestitial("Loading");
		GssAdSdk.MelrovikAds.destroyBanners ();
		Loading.SetActive (true);
		// levelno is whatever the button's click binding passes in, and it is saved before the
		// scene switch.
		PlayerPrefs.SetInt ("CurrentLevel" , levelno);
		Application.LoadLevel (4);
	}

	public void BackBtnPressed()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
				}
		Application.LoadLevel (2);

	}
}
