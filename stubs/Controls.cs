// Stand-ins for two outside scripts: TouchController (the on-screen stick), which reads the stick
// from the engine's Input axes, and SmoothFollowCSharp (a camera-follow script), which keeps its
// camera behind and above the target, looking at it.
using UnityEngine;

public class TouchController : MonoBehaviour {
	public float GetAxis (string name) => Input.GetAxis (name);
}

public class SmoothFollowCSharp : MonoBehaviour {
	public Transform target;
	public float distance = 10f;
	public float height = 5f;

	void LateUpdate ()
	{
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt (target);
	}
}
