/*
 * Sets up the first level and vehicle when the scene wakes, then runs the delivery loop: the intro
 * plays, the vehicle drives to each stop in turn, and the level ends with a cutscene. Awake
 * dresses both horse models with a material chosen by the saved "CurrentLifter" value. It also
 * scans the level's children for its start point, end point, pickup marker and stops. HorseLoaded
 * starts play after a delay. Each StopDone call retargets the nearest remaining stop until none
 * are left. CheckLevelEnd then switches gameState to LevelSuccess, which also ends the per-frame
 * pointing in Update and the end-zone check in EndPointCollision.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	
	[HideInInspector]
	public int StopsCount;
	/// <summary>
	/// Position in objectsList of the nearest stop as last found by GetClosestStop; StopDone
	/// removes the stop at this position.
	/// </summary>
	int index;
	public GameObject[] ForkLifters;
	[HideInInspector]
	public GameObject Bus;
	public GameObject[] Levels;
	public GameObject StartPoint;
	public GameObject EndPoint;
	public int CurrentLevelNum;
	public int CurrentForkLifterNum;
	private GameObject CurrentLevelObject;
	public bool isLifterFull;
	public bool PickupLevel;
	/// <summary>
	/// Starting minimum for the nearest-stop search: a stop 1000 units or more away is never
	/// chosen, so index keeps its old value if every stop is that far.
	/// </summary>
	float currentMin = 1000;
	private List<GameObject> objectsList;
	private bool pointToCar = false;
	private bool noFind = false;
	public Text CarCountText;
	public GameObject briefingPanel;
	public Texture[] BriefingPopups;
	public GameObject CameraMain;
	bool MoveToEnd;
	public GameObject TrafficText;
	private UIController UI_Controller;
	public GameObject SideCam;
	public GameObject animHorse;
	public GameState gameState;
	public Material[] horsematerials;
	public GameObject trailerHorse;
	public GameObject Controller;
	public GameObject Canvas;
	public GameObject animTruck;
	public GameObject endTruckPos;
	public GameObject endCamPos;
	public GameObject endHorsePos;
	bool canMoveEndHorse;
	public enum GameState{
		None,
		InGame,
		LevelSuccess,
		LevelFail
	}

	void Awake ()
	{
		// A 1-unit far clip plane keeps the main camera from drawing the level during the intro;
		// StartGame raises it to 150.
		CameraMain.GetComponent<Camera>().farClipPlane = 1f;
		// The saved value is 1-based and defaults to 1, so a stored 3 selects horsematerials[2].
		trailerHorse.GetComponentInChildren<SkinnedMeshRenderer>().material = horsematerials[PlayerPrefs.GetInt("CurrentLifter",1) -1];
		animHorse.transform.FindChild("MSH").transform.FindChild("Arab_HorseB1").GetComponent<SkinnedMeshRenderer>().material = horsematerials[PlayerPrefs.GetInt("CurrentLifter",1) -1];
		GameObject.Find("Horse1").GetComponent<HorseMove>().canMove = true;
		UI_Controller = GameObject.Find("UIController").GetComponent<UIController>();
		CurrentLevelNum = 1;
		CurrentForkLifterNum = 1;
		objectsList = new List<GameObject> ();
		// Both numbers are 1-based and fixed at 1 above, so the first vehicle and first level are
		// always used.
		Bus = ForkLifters [CurrentForkLifterNum - 1];
		CurrentLevelObject = Levels [CurrentLevelNum - 1];
		briefingPanel.GetComponent<RawImage> ().texture = BriefingPopups [CurrentLevelNum - 1];
		Bus.SetActive (false);
		CurrentLevelObject.SetActive (true);
		// Only direct children are examined; StopsCount grows by one per child named "Stop", and
		// the same objects fill objectsList in child order.
		foreach (Transform t in CurrentLevelObject.transform) {
			if (t.gameObject.name == "START") {
				StartPoint = t.gameObject;
			}
			if (t.gameObject.name == "EndPoint") {
				EndPoint = t.gameObject;
			}
			// Any child named "PickupLevel" makes this a pickup level.
			if (t.gameObject.name == "PickupLevel") {
				PickupLevel = true;	
			}
			print("PICK UP LEVEL: "+PickupLevel);
			if (t.gameObject.name == "Stop") {
				StopsCount++;
				objectsList.Add (t.gameObject);
			}
		}

		GetClosestStop ();
		print ("Lift Object Count: " + StopsCount);
	}

	/// <summary>
	/// Linear scan that keeps a strictly smaller distance, so when two stops tie the earlier one in
	/// the list wins; an empty list leaves index unchanged.
	/// </summary>
	void GetClosestStop(){
		currentMin = 1000;
		for (int i=0; i < objectsList.Count; i++) {
			float distance = Vector3.Distance (Bus.transform.position, objectsList [i].transform.position);
			if (distance < currentMin) {

				currentMin = distance;
				index = i;

			}

		}




	}

	public void HorseLoaded(){

		StartCoroutine ("StartGame");
	}

	/// <summary>
	/// After 2 seconds play begins: gameplay UI on, side camera and intro models off, vehicle
	/// shown. The briefing panel then slides in 3 seconds later.
	/// </summary>
	IEnumerator StartGame ()
	{
	
		yield return new WaitForSeconds (2f);
		gameState = GameState.InGame;
		GameObject.Find ("UIManager").GetComponent<UIManager> ().EnableGamePlayUI ();
		Controller.SetActive (false);
		SideCam.SetActive (false);
		CameraMain.GetComponent<Camera>().farClipPlane = 150f;
		MoveToEnd = true;
		Bus.SetActive (true);
		animHorse.SetActive (false) ;
		animTruck.SetActive (false);
		yield return new WaitForSeconds (3f);
		briefingPanel.GetComponent<TweenPosition>().PlayForward();
	}

	// Use this for initialization
	void Start () {


	}
	/// <summary>
	/// Called from StopDone and from EndPointCollision; it acts only once no stops remain.
	/// </summary>
	public void CheckLevelEnd(){
		print ("==========CHECK LEVEL END==============");
		if (StopsCount <= 0) {
			
			gameState = GameState.LevelSuccess;
			UI_Controller.isBrake(true);

			StartCoroutine("callLevelSuccess");
			
		} 
	}

	/// <summary>
	/// After half a second, the cutscene truck and horse are placed on the end markers and the side
	/// camera replaces the vehicle. The later waits only delay clearing canMoveEndHorse.
	/// </summary>
	IEnumerator callLevelSuccess(){
		
		yield return new WaitForSeconds (.5f);

		animTruck.SetActive (true);
		animHorse.SetActive (true);
		animTruck.transform.position = endTruckPos.transform.position;
		animHorse.transform.position = endHorsePos.transform.position;

		animTruck.transform.rotation = endTruckPos.transform.rotation;
		animHorse.transform.rotation = endHorsePos.transform.rotation;

		SideCam.SetActive (true);
		Bus.SetActive (false);

		animHorse.GetComponent<HorseMove>().canMove = true;


		yield return new WaitForSeconds(4.5f);

		yield return new WaitForSeconds(.5f);

		canMoveEndHorse = false;

	}

	/// <summary>
	/// Example: with 3 stops, a call leaves 2, removes the reached stop at index and searches the
	/// rest. When the count hits 0 the list is not touched and the level either continues or ends.
	/// </summary>
	public void StopDone(){
		StopsCount--;
		
		if(StopsCount> 0){
						objectsList.RemoveAt (index);
						currentMin = 1000;
						GetClosestStop (); 
				}
		else if(PickupLevel)
		{
			
			// On a pickup level the player must still drive to EndPoint, where EndPointCollision
			// finishes the level after 1.5 seconds inside the trigger.
			MoveToEnd = true;
		
		}
		else {
			MoveToEnd = false;
			CheckLevelEnd();
		}

	}


	public void LevelSuccess(){
		print ("=============LEVEL SUCCESS=============");
		animHorse.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		Controller.SetActive (false);
		GameObject.Find ("UIManager").GetComponent<UIManager> ().ShowLevelSuccess ();


	}

	public void LevelFailed(){

		print ("=============LEVEL FAILED=============");
		gameState = GameState.LevelFail;
		GameObject.Find ("UIManager").GetComponent<UIManager> ().ShowLevelFail ();
	}

	public void ShowTrafficText(){
		TrafficText.SetActive (true);
		StartCoroutine("HideTrafficText");
	}

	IEnumerator HideTrafficText(){
		yield return new WaitForSeconds (2f);
		TrafficText.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

		if (gameState == GameState.InGame) {
						// Each frame of play turns the vehicle's first child to face the end
						// point.
						Bus.transform.GetChild (0).LookAt (EndPoint.transform);
				}	
	}

	void FixedUpdate(){
	
	}
}
