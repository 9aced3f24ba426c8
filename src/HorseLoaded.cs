/*
 * Reacts when an object tagged "Horse" enters this trigger, choosing what to do from this
 * trigger's own GameObject name. "HorseEnter" and "HorseLeave" set the side camera's follow height
 * to -0.5 and 1. "HorseReached" stops the horse and reports level success after 2 seconds. Any
 * other name stops the horse and calls GM.HorseLoaded.
 */
using UnityEngine;
using System.Collections;

public class HorseLoaded : MonoBehaviour {

	bool isDone;

	GameManager GM;
	UIManager UI_Manager;

	bool isLevelsuccess;
	GameObject Horse;
	void Start ()
	{
		GM = GameObject.Find ("GameManager").GetComponent <GameManager>();
		UI_Manager = GameObject.Find ("UIManager").GetComponent <UIManager>();
	}

	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
	{
		print (col.name);
		if (col.tag == "Horse") {
			// The same script sits on several trigger objects, so renaming one of them changes
			// which branch it takes.
			if(this.gameObject.name == "HorseEnter")
			{
					Horse = col.gameObject;
					GM.SideCam .GetComponent<SmoothFollowCSharp>().height = -0.5f;

			}
			else if(this.gameObject.name == "HorseLeave")
			{
				GM.SideCam .GetComponent<SmoothFollowCSharp>().height = 1f;
			}
			else if(this.gameObject.name == "HorseReached")
			{
				// The flag makes repeat entries, such as one per horse collider, start the success
				// coroutine only once.
				if(!isLevelsuccess){
					isLevelsuccess = true;
					col.gameObject.GetComponent<HorseMove>().canMove = false;
					StartCoroutine("CallLevelSuccess");

				}
			}
			else
			{
				// This is the fallback for any other trigger name, also guarded to run only once.
				if(!isDone)
				{
					isDone = true;
					col.GetComponent<HorseMove>().canMove = false;
					GM.HorseLoaded();
				}
			}
		}
	}

	IEnumerator CallLevelSuccess()
	{
		// The coroutine is started by its string name, so renaming this method stops
		// StartCoroutine from finding it.
		yield return new WaitForSeconds(2f);
		GM.LevelSuccess();
	}

}
