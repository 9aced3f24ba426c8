/*
 * Covers the three menu scenes: the main menu (scene 0), level selection (1) and horse selection
 * (2). Each test loads a scene and presses its buttons by name through click commands. It checks
 * the printed log, saved PlayerPrefs, the active UI objects and panel positions. Environment and
 * store-answer switches are always reset in finally blocks, so later tests start from defaults.
 */
using System;
using System.Text.RegularExpressions;
using ChartboostSDK;
using GSSAndroidInApp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play {

	[Fact]
	public void StartLogsTheScreenAndShowsTheCachedInterstitialOnce ()
	{
		// Any interstitial cached by an earlier test is shown first, so this scene's own caching
		// can be seen.
		if (Chartboost.hasInterstitial (CBLocation.Default))
			Chartboost.showInterstitial (CBLocation.Default);
		string printed = Run ("load 0", "wait 0.1");
		Assert.Contains ("Ads: screen Main Menu", printed);
		Assert.Contains ("Ads: interstitial at MainMenu", printed);
		Assert.Contains ("interstitial cached", printed);
		Assert.DoesNotContain ("interstitial shown", printed);
		printed = Run ("wait 2");
		// Within two more seconds the cached ad is shown exactly once, and no new one is cached.
		Assert.Single (Regex.Matches (printed, "interstitial shown"));
		Assert.DoesNotContain ("cached", printed);
	}

	[Fact]
	public void PlayShowsLoadingAndLoadsLevelSelectionTwoSecondsLater ()
	{
		Run ("load 0", "wait 0.02", "click MainMenu PlayBtnPressed");
		Assert.True (Obj ("LoadingImg").activeSelf);
		Assert.DoesNotContain ("LoadLevel", Run ("wait 1.98"));
		Assert.Contains ("LoadLevel 1", Run ("wait 0.02"));
		Assert.NotNull (GameObject.Find ("LevelSelection"));
	}

	[Fact]
	public void SoundFlipsTheSavedSettingAndTapsOnlyWhenSavedOn ()
	{
		Run ("load 0", "wait 0.02");
		// From fresh prefs the first click turns the setting on with no tap sound. The tap plays
		// only when the saved value was 1 before the click: 0→1 is silent, 1→0 taps, and 0→1 is
		// silent again.
		Assert.DoesNotContain ("plays", Run ("click MainMenu SoundBtnPressed"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Sound"));
		Assert.Equal ("SoundOn", Get<RawImage> ("SoundBtn").texture.name);
		Assert.Contains ("BtnTap plays", Run ("click MainMenu SoundBtnPressed"));
		Assert.Equal ("SoundOff", Get<RawImage> ("SoundBtn").texture.name);
		Assert.DoesNotContain ("plays", Run ("click MainMenu SoundBtnPressed"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Sound"));
	}

	[Fact]
	public void RateAndMoreGamesOpenTheStore ()
	{
		Run ("load 0", "wait 0.02");
		// Each button prints one OpenURL line for a store page, which the asserts match in full.
		Assert.Contains ("OpenURL https://play.google.com/store/apps/details?id=com.example.horsestunts.truck.transporter", Run ("click MainMenu RateBtnPressed"));
		Assert.Contains ("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio", Run ("click MainMenu MoreGameBtnPressed"));
	}

	[Fact]
	public void CrossPromotionPicksAPackageAndStaysHiddenOffline ()
	{
		// Without the package variable nothing is chosen, so no icon address is printed even after
		// three seconds.
		Assert.DoesNotContain ("FINAL URL", Run ("load 0", "wait 3"));
		// A '*' separates packages; the match below accepts either one, because the pick may vary.
		Environment.SetEnvironmentVariable ("CROSS_PROMO_PACKAGES", "com.a*com.b");
		try {
			string printed = Run ("load 0", "wait 1.04");
			string package = Regex.Match (printed, @"FINAL URL http://www\.gamestudio\.example/sdk/unity/pelderix3D/icon/(com\.[ab])\.png").Groups [1].Value;
			Assert.NotEmpty (package);
			Assert.Contains ("Internet Not Available", printed);
			Assert.False (Get<RawImage> ("CrossPromoIcon").enabled);
			// Although the icon stays hidden offline, a click still opens the store page for
			// whichever package was picked.
			Assert.Contains ("OpenURL https://play.google.com/store/apps/details?id=" + package, Run ("click CrossPromo CrossPromoClick"));
		} finally {
			Environment.SetEnvironmentVariable ("CROSS_PROMO_PACKAGES", null);
		}
	}

	[Fact]
	public void LevelsUpToTheUnlockedOneArePressable ()
	{
		Run ("load 1", "wait 0.02");
		Assert.True (Get<Button> ("LevelBtn1").interactable);
		Assert.False (Obj ("Lock1").activeSelf);
		Assert.False (Get<Button> ("LevelBtn2").interactable);
		Assert.True (Obj ("Lock2").activeSelf);
		// Buttons up to UnlockedLevel are pressable and unlocked; fresh prefs unlock only level 1.
		Run ("pref UnlockedLevel 3", "load 1", "wait 0.02");
		Assert.True (Get<Button> ("LevelBtn3").interactable);
		Assert.False (Obj ("Lock3").activeSelf);
		Assert.False (Get<Button> ("LevelBtn4").interactable);
		Assert.True (Obj ("Lock4").activeSelf);
	}

	[Fact]
	public void ChoosingALevelSavesItAndLoadsTheStunts ()
	{
		Run ("load 1", "wait 0.02");
		GameObject loading = Obj ("Loading");
		// Level 3 is saved as CurrentLevel and the stunt scene (4) is loaded, after an
		// interstitial request tagged Loading.
		string printed = Run ("click LevelSelection LevelSelectBtnPressed 3");
		Assert.True (loading.activeSelf);
		Assert.Equal (3, PlayerPrefs.GetInt ("CurrentLevel"));
		Assert.Contains ("Ads: interstitial at Loading", printed);
		Assert.Contains ("LoadLevel 4", printed);
		Run ("load 1", "wait 0.02");
		Assert.Contains ("LoadLevel 2", Run ("click LevelSelection BackBtnPressed"));
	}

	[Fact]
	public void BrowsingSlidesThePanelAndShowsLocksAndCosts ()
	{
		Run ("load 2", "wait 0.02", "click LifterSelection RightBtnPressed", "wait 0.24", "click LifterSelection RightBtnPressed");
		// Halfway through the first slide, the second press has added nothing: x is still near 4
		// of its 8.3 target.
		Assert.InRange (Obj ("LifterPanel").transform.localPosition.x, 3.9f, 4.1f);
		Run ("wait 0.26");
		// One step moves the panel 8.3 units in half a second and enables only the animator of the
		// horse now shown.
		Assert.Equal (8.3f, Obj ("LifterPanel").transform.localPosition.x, 3);
		Assert.True (Get<Animator> ("Horse2").enabled);
		Assert.False (Get<Animator> ("Horse1").enabled);
		Assert.True (Obj ("LockImage").activeSelf && Obj ("UnlockAll").activeSelf && Obj ("CoinCostBar").activeSelf);
		Assert.Equal ("500", Get<Text> ("CoinHorseCost").text);
		Assert.True (Obj ("LeftBtn").activeSelf && Obj ("RightBtn").activeSelf);
		// The third horse costs 1500 and is the last, so the right button hides; the first horse
		// shows no lock and no left button.
		Run ("click LifterSelection RightBtnPressed", "wait 0.5");
		Assert.Equal ("1500", Get<Text> ("CoinHorseCost").text);
		Assert.False (Obj ("RightBtn").activeSelf);
		Run ("click LifterSelection LeftButtonPressed", "wait 0.5", "click LifterSelection LeftButtonPressed", "wait 0.5");
		Assert.Equal (0f, Obj ("LifterPanel").transform.localPosition.x, 3);
		Assert.False (Obj ("LeftBtn").activeSelf);
		Assert.False (Obj ("LockImage").activeSelf);
	}

	[Fact]
	public void OnlyAnUnlockedHorseIsSelected ()
	{
		Run ("pref Lifter2Unlock 1", "load 2", "wait 0.02", "click LifterSelection RightBtnPressed", "wait 0.5", "click LifterSelection RightBtnPressed", "wait 0.5");
		// Horse 3 is still locked, so Select loads nothing. Horse 2, unlocked by the pref, loads
		// scene 3 and is saved as CurrentLifter 2.
		Assert.DoesNotContain ("LoadLevel", Run ("click LifterSelection SelectBtnPressed"));
		Run ("click LifterSelection LeftButtonPressed", "wait 0.5");
		Assert.Contains ("LoadLevel 3", Run ("click LifterSelection SelectBtnPressed"));
		Assert.Equal (2, PlayerPrefs.GetInt ("CurrentLifter"));
	}

	[Fact]
	public void CoinsBuyTheShownHorseOnlyWhenEnough ()
	{
		Run ("pref Coins 400", "load 2", "wait 0.02", "click LifterSelection RightBtnPressed", "wait 0.5", "click LifterSelection PurchaseWithCoins");
		Assert.Equal (0, PlayerPrefs.GetInt ("Lifter2Unlock"));
		Assert.Equal (400, PlayerPrefs.GetInt ("Coins"));
		Assert.True (Obj ("LockImage").activeSelf);
		// With 400 coins the 500-coin horse cannot be bought. With 600 the purchase leaves 600 −
		// 500 = 100.
		Run ("pref Coins 600", "click LifterSelection PurchaseWithCoins");
		Assert.Equal (1, PlayerPrefs.GetInt ("Lifter2Unlock"));
		Assert.Equal ("100", Get<Text> ("Coins").text);
		Assert.False (Obj ("LockImage").activeSelf);
	}

	[Fact]
	public void UnlockAllAsksTheStoreWhichAnswersUnpaid ()
	{
		Run ("load 2", "wait 0.02", "click LifterSelection RightBtnPressed", "wait 0.5", "click LifterSelection RightBtnPressed", "wait 0.5");
		Run ("click LifterSelection UnlockAllBtnPressed", "wait 0.5");
		Assert.Equal ("Cost1500", Get<RawImage> ("HorsePurchaseText").texture.name);
		// The popup slides from y 1000 to 0 with the price image for horse 3, and the selection UI
		// hides until Back.
		Assert.Equal (0f, Y ("PurchasePopup"));
		Assert.False (Obj ("SelectionUI").activeSelf);
		Assert.Contains ("did not complete", Run ("click LifterSelection PurchaseWithMoney"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Lifter3Unlock"));
		Run ("click LifterSelection BackFromPUrchase", "wait 0.5");
		Assert.Equal (1000f, Y ("PurchasePopup"));
		Assert.True (Obj ("SelectionUI").activeSelf);
		// The flag makes the store answer paid, so one purchase sets all three unlock prefs to 1.
		AndroidInAppPurchases.AnswerPaid = true;
		try {
			Run ("click LifterSelection PurchaseWithMoney");
		} finally {
			AndroidInAppPurchases.AnswerPaid = false;
		}
		Assert.True (PlayerPrefs.GetInt ("Lifter1Unlock") + PlayerPrefs.GetInt ("Lifter2Unlock") + PlayerPrefs.GetInt ("Lifter3Unlock") == 3);
		Assert.False (Obj ("LockImage").activeSelf);
	}
}
