/*
 * Runs the lifter selection screen, a panel of three lifters that slides one slot per arrow press.
 * Each lifter's unlock state is kept in PlayerPrefs under its own key. The lock image, unlock
 * button and coin cost bar appear together whenever the lifter in view is locked. Locked lifters
 * can be bought one at a time with coins, or all at once through an in-app purchase. Selecting an
 * unlocked lifter stores it and loads the next scene.
 */
using UnityEngine;
using GSSAndroidInApp;
using UnityEngine.UI;

public class LifterSelection : MonoBehaviour, IinAppPurchaseEvents
{
	public GameObject lifterPanel;
	public GameObject rightBtn, leftBtn;
	AudioSource btnTap;
	public GameObject lockImage;
	public GameObject unlockAll;
	/// <summary>
	/// 1-based number of the lifter in view, so Horses[currentLifterNum - 1] is its model.
	/// </summary>
	int currentLifterNum = 1;
	/// <summary>
	/// Cleared when a slide starts and set again by RemoveTween when the tween ends, so presses
	/// during a slide are ignored.
	/// </summary>
	bool canPress = true;
	public GameObject[] Horses;
	public GameObject CoinCostBar;
	public Text Coins;
	public Text CoinHorseCost;
	public GameObject SelectionUI;
	public GameObject PurchasePopup;
	public GameObject HorsePurchaseText;
	public Texture[] horsecostTexture;
	public GameObject backFromPurchase;

	void Start ()
	{
		
		GssAdSdk.MelrovikAds.logScreen ("Horse Selection");		
		btnTap = GameObject.Find ("BtnTap").GetComponent<AudioSource> ();
		// Lifter 1 is marked unlocked on every start so the first choice can always be selected.
		PlayerPrefs.SetInt ("Lifter1Unlock", 1);
		GssAdSdk.MelrovikAds.getBanner("LevelSelection",1,true);
		Coins.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void RightBtnPressed ()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		if (canPress) {
			canPress = false;
			leftBtn.SetActive (true);
			// A fresh TweenPosition is added per press and destroyed by RemoveTween on finish; it
			// moves the panel 8.3 units in x over half a second.
			lifterPanel.AddComponent<TweenPosition> ();
			lifterPanel.GetComponent<TweenPosition> ().from = lifterPanel.transform.localPosition;
			lifterPanel.GetComponent<TweenPosition> ().to = new Vector3 (lifterPanel.transform.localPosition.x + 8.3f, lifterPanel.transform.localPosition.y, lifterPanel.transform.localPosition.z);
			lifterPanel.GetComponent<TweenPosition> ().duration = 0.5f;
			lifterPanel.GetComponent<TweenPosition> ().onFinished.Add (new EventDelegate (this, "RemoveTween"));
			lifterPanel.GetComponent<TweenPosition> ().PlayForward ();
			// Indices are 0-based against the 1-based counter: from lifter 1 this enables
			// Horses[1] and disables Horses[0] before the counter becomes 2.
			Horses [currentLifterNum].GetComponent<Animator> ().enabled = true;
			Horses [currentLifterNum - 1].GetComponent<Animator> ().enabled = false;
			currentLifterNum++;
			if (PlayerPrefs.GetInt ("Lifter" + currentLifterNum + "Unlock", 0) == 0) {
				lockImage.SetActive (true);
				unlockAll.SetActive (true);
				CoinCostBar.SetActive (true);
			} else {
				lockImage.SetActive (false);
				unlockAll.SetActive (false);
				CoinCostBar.SetActive (false);
			}
			// Hiding the right arrow on lifter 3 stops further steps past the last lifter.
			if (currentLifterNum == 3) {
				rightBtn.SetActive (false);
			}
			switch (currentLifterNum) {

			case 2:		
				CoinHorseCost.text = "500";
				break;
			case 3:
				CoinHorseCost.text = "1500";
				break;			
			}
		}
	}

	public void LeftButtonPressed ()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		if (canPress) {
			canPress = false;
			rightBtn.SetActive (true);
			lifterPanel.AddComponent<TweenPosition> ();
			lifterPanel.GetComponent<TweenPosition> ().from = lifterPanel.transform.localPosition;
			lifterPanel.GetComponent<TweenPosition> ().to = new Vector3 (lifterPanel.transform.localPosition.x - 8.3f, lifterPanel.transform.localPosition.y, lifterPanel.transform.localPosition.z);
			lifterPanel.GetComponent<TweenPosition> ().duration = 0.5f;
			lifterPanel.GetComponent<TweenPosition> ().onFinished.Add (new EventDelegate (this, "RemoveTween"));
			lifterPanel.GetComponent<TweenPosition> ().PlayForward ();
			// From lifter 2 this enables Horses[0] and disables Horses[1]; the counter then drops
			// to 1 and the left arrow is hidden.
			Horses [currentLifterNum - 2].GetComponent<Animator> ().enabled = true;
			Horses [currentLifterNum - 1].GetComponent<Animator> ().enabled = false;
			currentLifterNum--;
			if (PlayerPrefs.GetInt ("Lifter" + currentLifterNum + "Unlock", 0) == 0) {
				lockImage.SetActive (true);
				unlockAll.SetActive (true);
				CoinCostBar.SetActive (true);
			} else {
				lockImage.SetActive (false);
				unlockAll.SetActive (false);
				CoinCostBar.SetActive (false);
			}
				if (currentLifterNum == 1) {
					leftBtn.SetActive (false);
				}
		print ("CURRENT LIFER NMBER" + currentLifterNum);
		switch (currentLifterNum) {
		
		case 2:		
			CoinHorseCost.text = "500";
			break;
		case 3:
			CoinHorseCost.text = "1500";
			break;			
		}
		}
	}

	public void SelectBtnPressed ()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		print(currentLifterNum);	
		// Only an unlocked lifter is stored as CurrentLifter and opens scene 3. A locked one
		// leaves the screen unchanged.
		if (PlayerPrefs.GetInt ("Lifter" + currentLifterNum + "Unlock", 0) == 1) {					
			GssAdSdk.MelrovikAds.destroyBanners ();
			PlayerPrefs.SetInt ("CurrentLifter", currentLifterNum);
			Application.LoadLevel (3);
		}
	}

	public void RemoveTween ()
	{
		canPress = true;
		Destroy (lifterPanel.GetComponent<TweenPosition> ());
	}

	#region InAppPurchase Code

	public void UnlockAllBtnPressed ()
	{
		
		SelectionUI.SetActive (false);
		// Lifter 2 shows the first cost texture and lifter 3 the second. Lifter 1 keeps whatever
		// texture was last set.
		switch (currentLifterNum) {
		
		case 2:			
			HorsePurchaseText.GetComponent<RawImage> ().texture = horsecostTexture [0];
			break;
		case 3:
			HorsePurchaseText.GetComponent<RawImage> ().texture = horsecostTexture [1];
			break;			
		}
		PurchasePopup.GetComponent<TweenPosition> ().PlayForward ();
		backFromPurchase.SetActive (true);
	}

	public void BackFromPUrchase ()
	{
		SelectionUI.SetActive (true);
		PurchasePopup.GetComponent<TweenPosition> ().PlayReverse ();
		backFromPurchase.SetActive (false);
	}

	public void PurchaseWithMoney ()
	{
		
		// This component, which implements the purchase-events interface, is passed as the
		// listener for the result.
		AndroidInAppPurchases.PurchaseItem ("com.example.horsestunts.truck.transporter.unlockall", this);
		
	}

	public void PurchaseWithCoins ()
	{
		switch (currentLifterNum) {
		case 2:
			// Prices match the labels set while browsing: 500 for lifter 2 and 1500 for lifter 3.
			// With 700 coins, lifter 2 unlocks and 200 remain. With too few coins, nothing
			// happens.
			if (PlayerPrefs.GetInt ("Coins", 0) >= 500) {
				PurchseCoinSuccessful (currentLifterNum);
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - 500);
				Coins.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
			}
			break;
		case 3:
			if (PlayerPrefs.GetInt ("Coins", 0) >= 1500) {
				PurchseCoinSuccessful (currentLifterNum);
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - 1500);
				Coins.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
			}
			break;	
		}
		
	}

	public void PurchaseSuccessful (string id)
	{
		print ("PPPPPPPS SSS S S S ");
		// The store purchase unlocks all three lifters whichever one is in view, then hides the
		// lock UI and closes the popup.
		PlayerPrefs.SetInt ("Lifter1Unlock", 1);
		PlayerPrefs.SetInt ("Lifter2Unlock", 1);
		PlayerPrefs.SetInt ("Lifter3Unlock", 1);

			lockImage.SetActive (false);
			unlockAll.SetActive (false);
			CoinCostBar.SetActive (false);

		BackFromPUrchase ();

	}

	public void PurchseCoinSuccessful (int horseNum)
	{
		print ("PPPPPPPS SSS S S S ");				
		PlayerPrefs.SetInt ("Lifter" + horseNum + "Unlock", 1);

			lockImage.SetActive (false);
			unlockAll.SetActive (false);
			CoinCostBar.SetActive (false);		
		BackFromPUrchase ();
	}

	#endregion


}
