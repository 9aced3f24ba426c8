/*
 * Switches the gameplay UI on and off, and slides in the success or fail panel by playing that
 * panel's TweenPosition forward.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

	public GameObject GamePlayUI;
	public GameObject LevelSuccessPanel;
	public GameObject LevelFailPanel;

	public void EnableGamePlayUI ()
	{
		GamePlayUI.SetActive (true);
	}

	public void DisableGamePlayUI ()
	{
		GamePlayUI.SetActive (false);
	}

	public void ShowLevelSuccess ()
	{
		LevelSuccessPanel.GetComponent<TweenPosition> ().PlayForward ();
	}

	public void ShowLevelFail ()
	{
		LevelFailPanel.GetComponent<TweenPosition> ().PlayForward ();
	}
}
