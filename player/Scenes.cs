// The host's scene builders, the part that the engine would load: each builds, in the plainest
// form, only what its scene's scripts look up by name, read from their fields or walk as children.
// Art is a blank placeholder.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player {

	/// <summary>
	/// Each GameObject joins Host.objects as it is made, so the names given here are what
	/// Commands.Find and GameObject.Find match; objects made inactive are seen only by
	/// Commands.Find.
	/// </summary>
	public static class Scenes {
		/// <summary>Children added to the truck level between START and EndPoint (Stop, PickupLevel).</summary>
		public static string[] LevelChildren = new string [0];

		/// <summary>
		/// A number outside 0 to 4 builds nothing and leaves the scene that Host.Load has just
		/// cleared; LevelChildren is emptied after every build, so words from one load command
		/// never reach a later load, not even one a script starts.
		/// </summary>
		public static void Build (int level)
		{
			switch (level) {
			case 0:
				Menu ();
				break;
			case 1:
				LevelSelect ();
				break;
			case 2:
				HorseSelect ();
				break;
			case 3:
				Truck ();
				break;
			case 4:
				Stunts ();
				break;
			}
			LevelChildren = new string [0];
		}

		/// <summary>
		/// The local position is zeroed after parenting because setting the parent keeps the world
		/// position; zeroing it puts a child on its parent's origin.
		/// </summary>
		static GameObject Obj (string name, GameObject parent = null, bool active = true)
		{
			var o = new GameObject (name);
			o.transform.parent = parent?.transform;
			o.transform.localPosition = new Vector3 ();
			o.SetActive (active);
			return o;
		}

		static T Add<T> (string name, GameObject parent = null, bool active = true) where T : Component, new ()
		{
			return Obj (name, parent, active).AddComponent<T> ();
		}

		static GameObject At (GameObject o, float x, float y, float z)
		{
			o.transform.position = new Vector3 (x, y, z);
			return o;
		}

		static T Blank<T> (string name) where T : Object, new () => new T { name = name };

		// A panel that slides in from off screen.
		static GameObject Panel (string name)
		{
			// With `to` left at zero, PlayForward slides the panel from (0, 1000, 0) to the origin
			// over half a second of unscaled time; the object is also placed at the start, because
			// the tween moves nothing until it is played.
			var tween = Add<TweenPosition> (name);
			tween.from = new Vector3 (0, 1000, 0);
			tween.duration = 0.5f;
			tween.transform.localPosition = tween.from;
			return tween.gameObject;
		}

		static GameObject Horse (TouchController controller, bool active)
		{
			// The truck scene makes the horse active and the stunt scene makes it inactive; an
			// inactive horse's scripts get no Awake until something activates it.
			var horse = Obj ("Horse1", null, active);
			horse.tag = "Horse";
			var move = horse.AddComponent<HorseMove> ();
			move.Controller = controller;
			move.maxForwardValue = 1f;
			move.maxTurnValue = 1f;
			horse.AddComponent<Animator> ();
			horse.AddComponent<Rigidbody> ();
			horse.AddComponent<CapsuleCollider> ();
			horse.AddComponent<BoxCollider> ();
			// The renderer sits two levels down, on Arab_HorseB1 under MSH, so the horse reaches
			// it only through its children.
			Add<SkinnedMeshRenderer> ("Arab_HorseB1", Obj ("MSH", horse));
			return horse;
		}

		// A camera that follows the horse from behind and above.
		static GameObject FollowCam (string name, GameObject horse)
		{
			// Its LateUpdate keeps the camera 6 behind and 2 above the target, looking at it: for
			// a horse at (0, 0, -10) facing +z, the camera stands at (0, 2, -16).
			var follow = Add<SmoothFollowCSharp> (name);
			follow.target = horse.transform;
			follow.distance = 6f;
			follow.height = 2f;
			return follow.gameObject;
		}

		static void Menu ()
		{
			Add<AudioSource> ("BtnTap");
			var menu = Add<MainMenu> ("MainMenu");
			menu.SoundBtn = Add<RawImage> ("SoundBtn").gameObject;
			menu.LoadingImg = Obj ("LoadingImg", null, false);
			menu.SoundText = new [] { Blank<Texture> ("SoundOff"), Blank<Texture> ("SoundOn") };
			var promo = Add<CrossPromoIcon> ("CrossPromo");
			promo.crossPromoIconImage = Add<RawImage> ("CrossPromoIcon");
			promo.crossPromoIconImage.enabled = false;
		}

		static void LevelSelect ()
		{
			Add<AudioSource> ("BtnTap");
			var selection = Add<LevelSelection> ("LevelSelection");
			selection.LevelBtnParent = Obj ("LevelButtons");
			// Makes buttons LevelBtn1 to LevelBtn10 under LevelButtons, each with a child lock of
			// the same number, Lock1 to Lock10.
			for (int i = 1; i <= 10; i++)
				Obj ("Lock" + i, Add<Button> ("LevelBtn" + i, selection.LevelBtnParent).gameObject);
			selection.Loading = Obj ("Loading", null, false);
		}

		static void HorseSelect ()
		{
			Add<AudioSource> ("BtnTap");
			var selection = Add<LifterSelection> ("LifterSelection");
			selection.lifterPanel = Obj ("LifterPanel");
			selection.rightBtn = Obj ("RightBtn");
			selection.leftBtn = Obj ("LeftBtn", null, false);
			selection.lockImage = Obj ("LockImage", null, false);
			selection.unlockAll = Obj ("UnlockAll", null, false);
			// Horse1 to Horse3 hang under LifterPanel, and only Horse1's Animator starts enabled.
			selection.Horses = Enumerable.Range (1, 3).Select (i => Obj ("Horse" + i, selection.lifterPanel)).ToArray ();
			foreach (var horse in selection.Horses)
				horse.AddComponent<Animator> ().enabled = horse == selection.Horses [0];
			selection.CoinCostBar = Obj ("CoinCostBar", null, false);
			selection.Coins = Add<Text> ("Coins");
			selection.CoinHorseCost = Add<Text> ("CoinHorseCost", selection.CoinCostBar);
			selection.SelectionUI = Obj ("SelectionUI");
			selection.PurchasePopup = Panel ("PurchasePopup");
			selection.HorsePurchaseText = Add<RawImage> ("HorsePurchaseText", selection.PurchasePopup).gameObject;
			selection.horsecostTexture = new [] { Blank<Texture> ("Cost500"), Blank<Texture> ("Cost1500") };
			selection.backFromPurchase = Obj ("BackFromPurchase", null, false);
		}

		static void Truck ()
		{
			var gm = Add<GameManager> ("GameManager");
			var truck = Obj ("Truck");
			truck.tag = "Player";
			truck.AddComponent<Rigidbody> ();
			truck.AddComponent<BoxCollider> ();
			Obj ("Arrow", truck);
			// TrailerHorse is a child of the truck, one unit above the origin, so it moves with
			// the truck.
			gm.trailerHorse = At (Obj ("TrailerHorse", truck), 0, 1, 0);
			gm.trailerHorse.AddComponent<BoxCollider> ();
			gm.trailerHorse.AddComponent<LiftObjectScript> ();
			Add<SkinnedMeshRenderer> ("TrailerHorseMesh", gm.trailerHorse);
			gm.ForkLifters = new [] { truck };

			// Level1 starts inactive, so all its children are inactive in the hierarchy and their
			// scripts stay asleep until Level1 is activated.
			var level = Obj ("Level1", null, false);
			Obj ("START", level);
			// Extra children go every 10 units along z after START at 0: "load 3 Stop PickupLevel"
			// puts Stop at z = 10 and PickupLevel at z = 20, and a tenth child would share
			// EndPoint's z = 100.
			for (int i = 0; i < LevelChildren.Length; i++)
				At (Obj (LevelChildren [i], level), 0, 0, 10 * (i + 1));
			var end = At (Obj ("EndPoint", level), 0, 0, 100);
			end.tag = "EndPoint";
			end.AddComponent<BoxCollider> ();
			end.AddComponent<EndPointCollision> ().parkingImage = Add<Image> ("ParkingImage", null, false).gameObject;
			gm.Levels = new [] { level };

			gm.Controller = Obj ("Controller");
			// The horse's HorseMove gets the Controller object's TouchController, and the horse
			// starts 10 units behind START.
			gm.animHorse = At (Horse (gm.Controller.AddComponent<TouchController> (), true), 0, 0, -10);
			gm.horsematerials = Enumerable.Range (1, 3).Select (i => Blank<Material> ("HorseMaterial" + i)).ToArray ();
			gm.briefingPanel = Panel ("BriefingPanel");
			gm.briefingPanel.AddComponent<RawImage> ();
			gm.BriefingPopups = new [] { Blank<Texture> ("Briefing1") };
			gm.CameraMain = Add<Camera> ("CameraMain").gameObject;
			gm.TrafficText = Obj ("TrafficText", null, false);
			gm.SideCam = FollowCam ("SideCam", gm.animHorse);
			gm.Canvas = Obj ("Canvas");
			gm.animTruck = Obj ("AnimTruck");
			// The end marks sit around EndPoint at z = 100: the truck's mark 5 to the right, the
			// horse's 5 to the left, and the camera's 10 back and 5 up.
			gm.endTruckPos = At (Obj ("EndTruckPos"), 5, 0, 100);
			gm.endCamPos = At (Obj ("EndCamPos"), 0, 5, 90);
			gm.endHorsePos = At (Obj ("EndHorsePos"), -5, 0, 100);

			Add<UIController> ("UIController");
			var ui = Add<UIManager> ("UIManager");
			ui.GamePlayUI = Obj ("GamePlayUI", null, false);
			ui.LevelSuccessPanel = Panel ("LevelSuccessPanel");
			ui.LevelFailPanel = Panel ("LevelFailPanel");
			// Each trigger is its own object with HorseLoaded and a BoxCollider, so a trigger
			// command picks one by name.
			foreach (string trigger in new [] { "HorseEnter", "HorseLeave", "HorseReached", "Ramp" })
				Add<HorseLoaded> (trigger).gameObject.AddComponent<BoxCollider> ();

			var man = At (Obj ("Pedestrian"), 10, 0, 50);
			man.AddComponent<ManWalk> ();
			man.AddComponent<ManCollision> ();
			man.AddComponent<Animator> ();
			man.AddComponent<Rigidbody> ();
			man.AddComponent<CapsuleCollider> ();
		}

		static void Stunts ()
		{
			Add<AudioSource> ("BtnTap");
			Add<AudioSource> ("horserun");
			Add<UnityAds> ("UnityAds");
			var manager = Add<HorseLevelManager> ("HorseLevelManager");
			manager.controller = Obj ("controller");
			manager.Horses = new [] { Horse (manager.controller.AddComponent<TouchController> (), false) };
			// One inactive CoinParticle is shared by every hurdle of every level.
			var particle = Obj ("CoinParticle", null, false);
			manager.Levels = new GameObject [10];
			// Level1 to Level10 each get two hurdles, at z = 20 and z = 40, each with a Coin 2
			// units above it; all twenty hurdles share the name Hurdle, so "Hurdle:3" is Level2's
			// first hurdle.
			for (int i = 0; i < 10; i++) {
				manager.Levels [i] = Obj ("Level" + (i + 1), null, false);
				for (int j = 1; j <= 2; j++) {
					var hurdle = At (Obj ("Hurdle", manager.Levels [i]), 0, 0, 20 * j);
					hurdle.AddComponent<BoxCollider> ();
					var script = hurdle.AddComponent<HurdleCollision> ();
					script.coin = At (Obj ("Coin", hurdle), 0, 2, 20 * j);
					script.CoinParticle = particle;
				}
			}
			manager.hitChanceText = Add<Text> ("HitChanceText", null, false);
			manager.LevelSuccessPanel = Panel ("LevelSuccessPanel");
			manager.LevelFailPanel = Panel ("LevelFailPanel");
			manager.PausePanel = Panel ("PausePanel");
			manager.StartCam = Obj ("StartCam");
			manager.MainCam = FollowCam ("MainCam", manager.Horses [0]);
			manager.CoinsText = Add<Text> ("CoinsText");
		}
	}
}
