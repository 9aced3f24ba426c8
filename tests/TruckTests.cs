/*
 * Plays the truck scene (scene 3). Extra words after "load 3" add Stop objects or mark a pickup
 * level. Objects are moved by name and triggers and collisions are fired between named objects.
 * Tests follow GameManager's GameState from the horse boarding the truck, through driving, stops
 * and parking, to success or failure. The Playing helper brings each test to InGame first.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameManager.GameState;

public class TruckTests : Play {

	GameManager GM => Get<GameManager> ("GameManager");

	// Loads the truck level (by default plain), then walks the horse into the truck.
	void Playing (params string[] setUp)
	{
		// Given set-up commands replace the plain load, so they must hold their own load command.
		Run (setUp.Length > 0 ? setUp : new [] { "load 3" });
		// The game turns InGame exactly two seconds after the horse reaches the ramp.
		Run ("wait 0.02", "trigger enter Ramp Horse1", "wait 2");
		Assert.Equal (State.InGame, GM.gameState);
	}

	[Fact]
	public void SetUpFollowsTheSavedHorseAndFindsTheLevel ()
	{
		// With CurrentLifter 2 both horse meshes take the second material. With one Stop added,
		// the printed lift-object count is 1.
		string printed = Run ("pref CurrentLifter 2", "load 3 Stop", "wait 0.02");
		Assert.Equal ("HorseMaterial2", Get<SkinnedMeshRenderer> ("TrailerHorseMesh").material.name);
		Assert.Equal ("HorseMaterial2", Get<SkinnedMeshRenderer> ("Arab_HorseB1").material.name);
		Assert.Equal (1f, Get<Camera> ("CameraMain").farClipPlane);
		Assert.False (Obj ("Truck").activeSelf);
		Assert.Same (Obj ("START"), GM.StartPoint);
		Assert.Same (Obj ("EndPoint"), GM.EndPoint);
		Assert.Contains ("Lift Object Count: 1", printed);
	}

	[Fact]
	public void LoadingTheHorseStartsTheGameAndTheBriefing ()
	{
		Run ("load 3", "wait 0.02", "trigger enter HorseEnter Horse1");
		Assert.Equal (-0.5f, Get<SmoothFollowCSharp> ("SideCam").height);
		Run ("trigger enter HorseLeave Horse1", "trigger enter Ramp Horse1");
		Assert.Equal (1f, Get<SmoothFollowCSharp> ("SideCam").height);
		Assert.False (Get<HorseMove> ("Horse1").canMove);
		Run ("wait 1.98");
		Assert.Equal (State.None, GM.gameState);
		Run ("wait 0.02");
		Assert.Equal (State.InGame, GM.gameState);
		// Before the game starts the far clip plane is 1; starting raises it to 150.
		Assert.Equal (150f, Get<Camera> ("CameraMain").farClipPlane);
		Assert.True (Obj ("Truck").activeSelf && Obj ("GamePlayUI").activeSelf);
		Assert.False (Obj ("Horse1").activeSelf || Obj ("AnimTruck").activeSelf);
		Run ("wait 2.98");
		// The briefing panel is still up at 4.98 seconds after the ramp and in place by 5.5.
		Assert.Equal (1000f, Y ("BriefingPanel"));
		Run ("wait 0.52");
		Assert.Equal (0f, Y ("BriefingPanel"));
	}

	[Fact]
	public void TheArrowPointsAtTheEndPoint ()
	{
		Playing ();
		Run ("move Truck 100 0 100", "wait 0.02");
		Assert.Equal (-1f, Obj ("Arrow").transform.forward.x, 3);
	}

	[Fact]
	public void EachStopDoneMovesToTheNearestRemainingAndTheLastEndsTheLevel ()
	{
		Playing ("load 3 Stop Stop Stop", "move Stop:1 0 0 30", "move Stop:2 0 0 10", "move Stop:3 0 0 20");
		// The private list is read once, so the asserts below rely on GameManager removing stops
		// from this same list.
		var stops = (List<GameObject>)typeof (GameManager).GetField ("objectsList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (GM);
		Run ("click GameManager StopDone");
		// With stops at z 30, 10 and 20, the first StopDone removes Stop:2 and the second removes
		// Stop:3. The list keeps its order.
		Assert.Equal (new [] { Obj ("Stop:1"), Obj ("Stop:3") }, stops);
		Run ("click GameManager StopDone");
		Assert.Equal (new [] { Obj ("Stop:1") }, stops);
		Assert.Equal (State.InGame, GM.gameState);
		Run ("click GameManager StopDone");
		Assert.Equal (State.LevelSuccess, GM.gameState);
		Assert.True (Get<UIController> ("UIController").brake);
	}

	[Fact]
	public void OnAPickupLevelTheLastStopLeavesTheLevelToTheEndPoint ()
	{
		Playing ("load 3 Stop Stop PickupLevel");
		Run ("click GameManager StopDone", "click GameManager StopDone");
		Assert.True (GM.PickupLevel);
		Assert.Equal (State.InGame, GM.gameState);
	}

	[Fact]
	public void ParkingFillsOverOneAndAHalfSecondsThenEndsTheLevel ()
	{
		Playing ();
		Run ("trigger enter EndPoint Truck", "wait 0.76");
		// Parking fills at one per 1.5 seconds: 0.76 s gives about 0.5. Leaving resets the fill
		// and hides the image.
		Assert.Equal (0.5f, Get<Image> ("ParkingImage").fillAmount, 1);
		Run ("trigger exit EndPoint Truck");
		Assert.Equal (0f, Get<Image> ("ParkingImage").fillAmount);
		Assert.False (Obj ("ParkingImage").activeSelf);
		Run ("trigger enter EndPoint Truck", "wait 1.6");
		Assert.False (Obj ("GamePlayUI").activeSelf);
		Assert.True (Obj ("Controller").activeSelf);
		Assert.Equal (State.LevelSuccess, GM.gameState);
		Assert.True (Get<UIController> ("UIController").brake);
		Run ("wait 0.5");
		// Half a second after success the animated truck and horse are placed on the end markers.
		Assert.Equal (Obj ("EndTruckPos").transform.position, Obj ("AnimTruck").transform.position);
		Assert.Equal (Obj ("EndHorsePos").transform.position, Obj ("Horse1").transform.position);
		Assert.False (Obj ("Truck").activeSelf);
		Assert.True (Get<HorseMove> ("Horse1").canMove);
	}

	[Fact]
	public void ParkingWithAStopLeftDoesNotEndTheLevel ()
	{
		Playing ("load 3 Stop");
		Run ("trigger enter EndPoint Truck", "wait 1.6");
		Assert.Equal (State.InGame, GM.gameState);
		Assert.True (Obj ("GamePlayUI").activeSelf);
		Assert.False (Obj ("Controller").activeSelf);
	}

	[Fact]
	public void TheHorseReachingTheGoalSucceedsTwoSecondsLater ()
	{
		Run ("load 3", "wait 0.02", "trigger enter HorseReached Horse1");
		Assert.False (Get<HorseMove> ("Horse1").canMove);
		Run ("wait 2");
		Assert.Equal (RigidbodyConstraints.FreezeAll, Obj ("Horse1").rigidbody.constraints);
		Assert.False (Obj ("Controller").activeSelf);
		Run ("wait 0.52");
		Assert.Equal (0f, Y ("LevelSuccessPanel"));
	}

	[Fact]
	public void TheCarriedHorseFollowsTheGroundBelowIt ()
	{
		Playing ();
		var lift = Get<LiftObjectScript> ("TrailerHorse");
		// isLifted stays true at heights 4 and 2.5 and turns false at 1.5.
		Run ("move TrailerHorse 0 4 0", "wait 0.02");
		Assert.True (lift.isLifted);
		Run ("move TrailerHorse 0 2.5 0", "wait 0.02");
		Assert.True (lift.isLifted);
		Run ("move TrailerHorse 0 1.5 0", "wait 0.02");
		Assert.False (lift.isLifted);
		Run ("collision enter TrailerHorse Truck", "move TrailerHorse 0 3 0", "wait 0.04");
		Assert.True (GM.isLifterFull);
		Run ("move TrailerHorse 0 1 0", "wait 0.04", "collision exit TrailerHorse Truck");
		Assert.False (GM.isLifterFull);
		Run ("trigger enter TrailerHorse EndPoint", "wait 0.02");
		Assert.Equal (State.LevelSuccess, GM.gameState);

		// Each Playing call reloads the scene, so each failure case starts fresh.
		Playing ();
		// Rising to 31 fails within half a second, and falling to -5 fails in one step.
		Run ("move TrailerHorse 0 31 0", "wait 0.52");
		Assert.Equal (State.LevelFail, GM.gameState);
		Assert.Equal (0f, Y ("LevelFailPanel"));

		Playing ();
		Run ("move TrailerHorse 0 -5 0", "wait 0.02");
		Assert.Equal (State.LevelFail, GM.gameState);
	}

	[Fact]
	public void TheTrafficWarningShowsForTwoSeconds ()
	{
		Run ("load 3", "wait 0.02", "click GameManager ShowTrafficText", "wait 1.98");
		Assert.True (Obj ("TrafficText").activeSelf);
		Run ("wait 0.02");
		Assert.False (Obj ("TrafficText").activeSelf);
	}

	[Fact]
	public void ThePedestrianWalksAndIsRemovedWhenHit ()
	{
		Run ("load 3", "wait 0.02");
		Assert.Equal (1f, Get<Animator> ("Pedestrian").GetFloat ("Speed"));
		Assert.Equal (RigidbodyConstraints.FreezeRotation, Obj ("Pedestrian").rigidbody.constraints);
		// On a plain level the pedestrian is set to this height. On a pickup level a moved
		// pedestrian keeps its own y of 5.
		Assert.Equal (-16.338f, Obj ("Pedestrian").transform.position.y);
		Run ("collision enter Pedestrian Truck");
		Assert.Null (GameObject.Find ("Pedestrian"));
		Run ("load 3 PickupLevel", "move Pedestrian 0 5 0", "wait 0.02");
		Assert.Equal (5f, Obj ("Pedestrian").transform.position.y);
	}
}
