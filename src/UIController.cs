/*
 * Keeps a public brake flag, which isBrake sets from a bool.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

	public bool brake;

	public void isBrake (bool value)
	{
		brake = value;
	}
}
