/*
 * Plays the stunt scene (scene 4): hurdles are cleared by trigger enters and hit by collision
 * enters. Tests follow the level manager's HorseState through success, failure and pause. Saved
 * prefs choose the level and hold the coins and unlocked level. Waits are timed to land just
 * before and just after each delayed step, which pins each delay.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = HorseLevelManager.HorseState;

public class StuntsTests : Play {

	HorseLevelManager Manager => Get<HorseLevelManager> ("HorseLevelManager");

	[Fact]
	public void SetUpShowsTheSavedLevelAndCoins ()
	{
		// Time is stopped beforehand, to show that loading the scene restarts it.
		Time.timeScale = 0f;
		string printed = Run ("pref CurrentLevel 2", "pref Coins 30", "load 4", "wait 0.02");
		Assert.Equal (1f, Time.timeScale);
		Assert.True (Obj ("Level2").activeSelf);
		Assert.False (Obj ("Level1").activeSelf);
		Assert.Contains ("Hurdle Count 2", printed);
		Assert.True (Get<HorseMove> ("Horse1").canMove);
		Assert.Equal ("30", Get<Text> ("CoinsText").text);
	}

	[Fact]
	public void ClearingEveryHurdlePaysCoinsAndSucceeds ()
	{
		// Entering Hurdle:3 twice pays 10 coins only once. The coin hides and the particle object
		// moves to where it stood.
		Run ("pref CurrentLevel 2", "load 4", "wait 0.02", "trigger enter Hurdle:3 Horse1", "trigger exit Hurdle:3 Horse1", "trigger enter Hurdle:3 Horse1");
		Assert.Equal ("10", Get<Text> ("CoinsText").text);
		Assert.False (Obj ("Coin:3").activeSelf);
		Assert.Equal (Obj ("Coin:3").transform.position, Obj ("CoinParticle:2").transform.position);
		// With level 2's two hurdles cleared, success comes exactly two seconds after the last
		// one. The coins are already saved as 20 by then.
		Run ("trigger enter Hurdle:4 Horse1", "wait 1.98");
		Assert.Equal (20, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (State.InGame, Manager.horseState);
		Run ("wait 0.02");
		Assert.Equal (State.LevelSuccess, Manager.horseState);
		Assert.False (Get<HorseMove> ("Horse1").canMove);
		// UnlockedLevel becomes CurrentLevel + 1, here 3; a larger saved value is kept, as the
		// next test shows.
		Assert.Equal (3, PlayerPrefs.GetInt ("UnlockedLevel"));
		Vector3 horse = Obj ("Horse1").transform.position, before = Obj ("MainCam").transform.position;
		Run ("wait 0.1");
		Assert.NotEqual (before, Obj ("MainCam").transform.position);
		// The camera moves but keeps its distance to the horse, so it circles around it.
		Assert.Equal (Vector3.Distance (before, horse), Vector3.Distance (Obj ("MainCam").transform.position, horse), 3);
		Run ("wait 5.9");
		Assert.Equal (1000f, Y ("LevelSuccessPanel"));
		// The success panel drops in about 6.5 seconds after success, together with a video ad.
		Assert.Contains ("UnityAds: video ad shows", Run ("wait 0.6"));
		Assert.Equal (0f, Y ("LevelSuccessPanel"));
	}

	[Fact]
	public void SuccessNeverLowersTheUnlockedLevel ()
	{
		Run ("pref UnlockedLevel 5", "load 4", "wait 0.02", "trigger enter Hurdle:1 Horse1", "trigger enter Hurdle:2 Horse1", "wait 2");
		Assert.Equal (5, PlayerPrefs.GetInt ("UnlockedLevel"));
	}

	[Fact]
	public void TheFourthHurdleHitFailsTheLevel ()
	{
		Run ("load 4", "wait 0.02", "collision enter Hurdle:1 Horse1", "collision enter Hurdle:1 Horse1");
		Assert.True (Obj ("HitChanceText").activeSelf);
		Run ("collision exit Hurdle:1 Horse1", "collision enter Hurdle:1 Horse1");
		Assert.Null (Get<Text> ("HitChanceText").text);
		Run ("collision exit Hurdle:1 Horse1", "collision enter Hurdle:1 Horse1", "wait 0.98");
		// The warning shows for exactly one second after a hit: still active at 0.98 and gone at
		// 1.0.
		Assert.Equal ("Becareful!!!! Last Chance", Get<Text> ("HitChanceText").text);
		Assert.True (Obj ("HitChanceText").activeSelf);
		Run ("wait 0.02");
		Assert.False (Obj ("HitChanceText").activeSelf);
		Run ("collision exit Hurdle:1 Horse1", "collision enter Hurdle:1 Horse1", "wait 0.5");
		Assert.Equal (State.LevelFail, Manager.horseState);
		Assert.False (Obj ("controller").activeSelf);
		Assert.Equal (0f, Y ("LevelFailPanel"));
		Assert.Contains ("UnityAds: video ad shows", Run ("wait 5.62"));
	}

	[Fact]
	public void PauseStopsTimeUntilResumeAndTheButtonsLoadTheirScenes ()
	{
		Run ("load 4", "wait 0.02", "collision enter Hurdle:1 Horse1", "click HorseLevelManager PauseBtnPressed", "wait 2");
		// Paused time also freezes the one-second warning timer; it resumes only after Resume.
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (0f, Y ("PausePanel"));
		Assert.True (Obj ("HitChanceText").activeSelf);
		Run ("click HorseLevelManager ResumeBtn", "wait 0.5");
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (1000f, Y ("PausePanel"));
		Run ("wait 0.5");
		Assert.False (Obj ("HitChanceText").activeSelf);
		Run ("click HorseLevelManager PauseBtnPressed");
		// Restart sets the time scale back to 1 before it reloads the scene.
		Assert.Contains ("LoadLevel 4", Run ("click HorseLevelManager RestartLevel", "wait 0.02"));
		Assert.Equal (1f, Time.timeScale);
		Assert.Contains ("LoadLevel 0", Run ("click HorseLevelManager MainMenu"));
		Assert.Contains ("LoadLevel 3", Run ("load 4", "wait 0.02", "click HorseLevelManager NextLevel"));
	}

	[Fact]
	public void StartCamDoneTurnsTheStartCameraOff ()
	{
		Run ("load 4", "wait 0.02", "click HorseLevelManager StartCamDone");
		Assert.False (Obj ("StartCam").activeSelf);
	}
}
