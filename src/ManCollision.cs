using UnityEngine;

public class ManCollision : MonoBehaviour {
	GameManager GM;
	// Use this for initialization
	void Start () {
		GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Outside pickup levels, the man is pinned to a fixed height every frame.
		if (!GM.PickupLevel) {
			this.transform.position = new Vector3 (this.transform.position.x, -16.338f, this.transform.position.z);
		}
	}

	void OnCollisionEnter (Collision ColObj)
	{
		print (ColObj.gameObject.tag);
		// Touching the player removes this object.
		if (ColObj.gameObject.tag == "Player") {
			Destroy (gameObject);
		}
	}
}
