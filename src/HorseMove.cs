/*
 * Moves a horse's rigidbody every physics step from keys (H forward, V back, N right, B left,
 * Space jump) or from the touch controller's axes. Forward speed is a 0-to-1 ramp that feeds the
 * animator "Speed" float and an acceleration force. Turning and jumping read that animator value
 * back, so they only act while the horse is moving. A jump raises the colliders and turns off
 * gravity, and two coroutines undo this. Only forward acceleration checks canMove.
 */
using UnityEngine;
using System.Collections;

public class HorseMove : MonoBehaviour {
	public TouchController Controller;

	/// <summary>
	/// Ramp times run from 0 toward 1 at the given speed per second, and may step slightly past
	/// either end before the checks stop them.
	/// </summary>
	private float movementTime = 0f;
		private float rotationTimeRight = 0f;
		private float rotationTimeLeft = 0f;
		
		private float valLerpMove = 0f;
		private float valLerpRotateRight = 0f;
		private float valLerpRotateLeft = 0f;
		
		private Animator horseAnim;
		
		public float moveSpeed = 1f;
		private float rotateSpeed = 1f;
		
		public float maxForwardValue;
		public float maxTurnValue;
		
		public float turningStrength = 1f;
		
		public float HorseSpeedFactor;
		
		private bool isRotateRight = false;
		private bool isRotateLeft = false;

	       public	AudioClip runsound;
	       public	AudioSource horserun;

		void Start () {

		horseAnim = GetComponent <Animator>();
		if(GameObject.Find("horserun"))
		{
			horserun = GameObject.Find("horserun").GetComponent <AudioSource>();
			horserun.audio.clip = runsound;
		}
		if(GameObject.Find("HorseLevelManager"))
		{
			HLM = GameObject.Find("HorseLevelManager").GetComponent <HorseLevelManager>();
		}
		if(GameObject.Find ("GameManager"))
		{
			GM = GameObject.Find("GameManager").GetComponent <GameManager>();
		}
	}
void FixedUpdate()
{

	// Backing up, turning and jumping are not gated by canMove, but turning and jumping need a
	// nonzero animator Speed.
	if ((Input.GetKey (KeyCode.H) || Controller.GetAxis("Vertical") > 0.3f) && canMove) {
		if (movementTime < 1f) {
			movementTime += Time.deltaTime * moveSpeed;			
			// In FixedUpdate, Time.deltaTime is the fixed step. With moveSpeed 1, a 0.02 s step
			// and maxForwardValue 2, 25 steps give movementTime 0.5 and Speed 1.
			valLerpMove = Mathf.Lerp(0f, maxForwardValue, movementTime);
			horseAnim.SetFloat ("Speed", valLerpMove);
					// Pitch follows speed plus 0.05 only while it is below 0.85. Once it reaches
					// that value it stays.
					if(horserun && horserun.pitch < 0.85)
					{
						horserun.pitch = valLerpMove + 0.05f;
					}
		}
		if(horserun && !horserun.isPlaying)
		{
			horserun.Play ();
		}
			// The force is proportional to the ramped value. ForceMode.Acceleration ignores the
			// rigidbody's mass.
			Vector3 accelerator = transform.forward * 0.55f * valLerpMove;
			rigidbody.AddForce(accelerator,ForceMode.Acceleration);
		}
		else
		{
			if(movementTime > 0f)
			{
			movementTime -= Time.deltaTime * moveSpeed;
			// While decaying, valLerpMove holds the inverse value, so the animator gets max minus
			// it. With max 2 and movementTime 0.25, valLerpMove is 1.5 and Speed is 0.5.
			valLerpMove = Mathf.Lerp(maxForwardValue, 0f, movementTime);
			horseAnim.SetFloat ("Speed", (maxForwardValue - valLerpMove));
			}
		// The run sound stops once the decay has started, when valLerpMove becomes positive.
		if(valLerpMove > 0f && horserun && horserun.isPlaying)
		{
			horserun.Stop();
		}
		}
		
		//Back
		if (Input.GetKey (KeyCode.V) || Controller.GetAxis("Vertical") < -0.5f) {
			horseAnim.SetBool ("WalkBack", true);
			// Backing up moves the transform directly at 1.5 units per second and bypasses the
			// physics forces.
			gameObject.transform.Translate(0f, 0f, -1.5f * Time.deltaTime , Space.Self);
	}
		else{
			horseAnim.SetBool ("WalkBack", false);
		}
		
		//Right
		if (Input.GetKey (KeyCode.N) || Controller.GetAxis("Horizontal") > 0.3f) {
			isRotateRight = true;
			if (horseAnim.GetFloat ("Speed") > 0f) {
				if (rotationTimeRight < 1f) {
					rotationTimeRight += Time.deltaTime * rotateSpeed;
					valLerpRotateRight = Mathf.Lerp (0f, maxTurnValue, rotationTimeRight);
					
				}
				if (valLerpRotateRight > 0f) {
					// Keyboard input gives a full factor of 1, and the stick gives its axis value.
					// With a turn value of 0.5 and axis 0.6, the torque is 2000*0.5*0.6*0.5 = 300.
					gameObject.rigidbody.AddTorque (0f, 2000f *  valLerpRotateRight* (Input.GetKey (KeyCode.N) ? 1f : Controller.GetAxis("Horizontal")) * 0.5f, 0f,ForceMode.Force);
					}
				}
			}
		else{
			// The decay runs only when the opposite turn isn't active. It steps at moveSpeed, not
			// rotateSpeed.
			if(horseAnim.GetFloat ("Speed") > 0f && !isRotateLeft)
			{
				isRotateRight = false;
				if(rotationTimeRight > 0f)
				{
					rotationTimeRight -= Time.deltaTime * moveSpeed;
					valLerpRotateRight = Mathf.Lerp(maxTurnValue, 0f, rotationTimeRight);
			}
		}
		}
		//Left
		if (Input.GetKey (KeyCode.B) || Controller.GetAxis("Horizontal") < -0.3f) {
			if(horseAnim.GetFloat ("Speed") > 0f)
			{
			
				isRotateLeft = true;
				if (rotationTimeLeft < 1f) {
					rotationTimeLeft += Time.deltaTime * rotateSpeed;
					valLerpRotateLeft = Mathf.Lerp (0f, -maxTurnValue, rotationTimeLeft);
					
				}
				if (valLerpRotateLeft < 0f) {
					// The stick axis is negated so that a negative axis gives a positive factor,
					// and the torque stays negative through valLerpRotateLeft.
					gameObject.rigidbody.AddTorque (0f, 2000f *  valLerpRotateLeft* (Input.GetKey (KeyCode.B) ? 1f : -Controller.GetAxis("Horizontal")) * 0.5f, 0f,ForceMode.Force);
			}
					
			}
		}
		else{
			if(horseAnim.GetFloat ("Speed") > 0f && !isRotateRight)
			{
				isRotateLeft=false;
				if(rotationTimeLeft > 0f)
				{
					rotationTimeLeft -= Time.deltaTime * moveSpeed;
					valLerpRotateLeft = Mathf.Lerp(-maxTurnValue, 0f, rotationTimeLeft);
					
				}
			}
		}

		// Velocity is capped per world axis with a margin: above 9.5 it is set to 9, while 9.3 is
		// left as it is.
		if (rigidbody.velocity.z > 9.5f)
				rigidbody.velocity = new Vector3 (rigidbody.velocity.x, rigidbody.velocity.y, 9f);
		if (rigidbody.velocity.z < -9.5f)
						rigidbody.velocity = new Vector3 (rigidbody.velocity.x, rigidbody.velocity.y, -9f);
		if (rigidbody.velocity.x > 9.5f)
						rigidbody.velocity = new Vector3 (9f, rigidbody.velocity.y, rigidbody.velocity.z);
		if (rigidbody.velocity.x < -9.5f)
				rigidbody.velocity = new Vector3 (-9f, rigidbody.velocity.y, rigidbody.velocity.z);

	// jumptap comes from jumpPressed. It is only cleared here when the horse is moving.
	if(Input.GetKeyDown(KeyCode.Space) || jumptap)
	{
			if(horseAnim.GetFloat ("Speed") > 0f)
			{
				jumptap = false;
			if (canJump)
			{
				canJump = false;
				if(horseAnim.GetFloat ("Speed") > 0f)
				{
					horseAnim.SetBool("Jump",true);
					// Gravity is turned off and every collider center is moved up 1.5 local units
					// before a single-step upward force of maxJump.
					gameObject.rigidbody.useGravity = false;
					CapsuleCollider[] cap = gameObject.GetComponents <CapsuleCollider>();
					foreach(CapsuleCollider caps in cap){
						caps.center = new Vector3(caps.center.x , caps.center.y + 1.5f, caps.center.z);
					}
					gameObject.GetComponent <BoxCollider>().center = new Vector3(gameObject.GetComponent <BoxCollider>().center.x , gameObject.GetComponent <BoxCollider>().center.y + 1.5f, gameObject.GetComponent <BoxCollider>().center.z);
					gameObject.rigidbody.AddRelativeForce(0f, maxJump, 0f,ForceMode.Force);
							// ChangeJumpBool restores gravity and the animator flag. ChangeJump
							// lowers the colliders and then allows the next jump.
							StartCoroutine("ChangeJumpBool");
					StartCoroutine("ChangeJump");
					}
				}
			}
		}
	}
	bool canJump = true;
	public float maxJump = 4000f;
	/// <summary>
	/// With 1.5, the colliders drop after 1 s and canJump returns 0.5 s later, so jumps are at
	/// least 1.5 s apart.
	/// </summary>
	float jumpTime = 1.5f;
	IEnumerator ChangeJump()
	{
		yield return new WaitForSeconds (jumpTime-0.5f);
		CapsuleCollider[] cap = gameObject.GetComponents <CapsuleCollider>();
		foreach(CapsuleCollider caps in cap){
			caps.center = new Vector3(caps.center.x , caps.center.y - 1.5f, caps.center.z);
		}
				gameObject.GetComponent <BoxCollider>().center = new Vector3(gameObject.GetComponent <BoxCollider>().center.x , gameObject.GetComponent <BoxCollider>().center.y - 1.5f, gameObject.GetComponent <BoxCollider>().center.z);
		yield return new WaitForSeconds (jumpTime-1f);
		canJump = true;
	}
	IEnumerator ChangeJumpBool()
	{
		// The length is read when the coroutine starts, from the base layer's state at the jump
		// step.
		yield return new WaitForSeconds (horseAnim.GetCurrentAnimatorStateInfo(0).length);
		horseAnim.SetBool("Jump",false);
		gameObject.rigidbody.useGravity = true;
	}
	
	bool jumptap = false ;
	/// <summary>
	/// This is the UI entry point for jumping. It only latches a request while the horse is moving.
	/// </summary>
	public void jumpPressed()
	{
		if(horseAnim.GetFloat ("Speed") > 0f)
		{
			jumptap = true;
	}
		}
	public bool canMove;
	HorseLevelManager HLM;
	GameManager GM;
}
