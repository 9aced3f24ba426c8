// Stand-in for the game engine's parts (UnityEngine, UnityEngine.UI): maths, time, input, saved
// values, levels, a flat ground for rays, bodies, colliders, animators, sound, cameras, art and the
// UI holders. Plain: only what the game's scripts, its new classes and the player call.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator - (Vector3 a) => a * -1f;
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp (t, 0f, 1f);
		public override string ToString () => FormattableString.Invariant ($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}

		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			double half = angle * Math.PI / 360;
			Vector3 n = axis * (float)(Math.Sin (half) / axis.magnitude);
			return new Quaternion (n.x, n.y, n.z, (float)Math.Cos (half));
		}

		// Turns the forward axis onto the direction: a turn about up, then a tilt; no roll.
		public static Quaternion LookRotation (Vector3 forward)
		{
			return AngleAxis ((float)(Math.Atan2 (forward.x, forward.z) * 180 / Math.PI), Vector3.up)
				* AngleAxis ((float)(-Math.Asin (forward.y / forward.magnitude) * 180 / Math.PI), new Vector3 (1, 0, 0));
		}
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0f, 1f);
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Time {
		public static float deltaTime, unscaledDeltaTime, timeScale = 1f;
	}

	/// <summary>
	/// Only these five keys exist here, unlike Unity's full KeyCode list.
	/// </summary>
	public enum KeyCode { B, H, N, V, Space }

	/// <summary>Keys and the stick, set by the host from the player's commands.</summary>
	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode> (), down = new HashSet<KeyCode> ();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static bool GetKey (KeyCode key) => held.Contains (key);
		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
		/// <summary>
		/// An axis that was never set reads 0 here, whereas Unity throws for an axis name that is
		/// not set up.
		/// </summary>
		public static float GetAxis (string name) => axes.GetValueOrDefault (name);

		public static void Hold (KeyCode key)
		{
			if (held.Add (key))
				down.Add (key);
		}

		public static void Release (KeyCode key) => held.Remove (key);
		public static void SetAxis (string name, float value) => axes [name] = value;
		internal static void EndFrame () => down.Clear ();

		internal static void Clear ()
		{
			held.Clear ();
			down.Clear ();
			axes.Clear ();
		}
	}

	/// <summary>Saved values, kept in memory across scene loads.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> saved = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) => saved.TryGetValue (key, out int value) ? value : defaultValue;
		public static void SetInt (string key, int value) => saved [key] = value;
		public static void DeleteAll () => saved.Clear ();
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		// The host loads the level after the frame.
		public static void LoadLevel (int index)
		{
			Debug.Log ("LoadLevel " + index);
			Host.pendingLevel = index;
		}

		public static void OpenURL (string url) => Debug.Log ("OpenURL " + url);
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end) { }
	}

	public struct RaycastHit {
		public float distance;
		public Vector3 point;
	}

	public static class Physics {
		/// <summary>The only ground is the plane y = 0.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			float t = -origin.y / direction.y;
			if (!(t >= 0 && float.IsFinite (t)))
				return false;
			hit.point = origin + direction * t;
			hit.distance = t * direction.magnitude;
			return true;
		}
	}

	public enum ForceMode { Force, Acceleration }

	public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public enum Space { World, Self }

	/// <summary>A body of mass 1 with no gravity, friction or collisions: it moves by its velocity.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// The mode is ignored: velocity gains force times Time.deltaTime, which at mass 1 is what
		/// both modes give in Unity over one step.
		/// </summary>
		public void AddForce (Vector3 force, ForceMode mode) => velocity += force * Time.deltaTime;
		public void AddRelativeForce (float x, float y, float z, ForceMode mode) => AddForce (transform.rotation * new Vector3 (x, y, z), mode);
		public void AddTorque (float x, float y, float z, ForceMode mode) => angularVelocity += new Vector3 (x, y, z) * Time.deltaTime;

		internal void Move (float step)
		{
			if ((constraints & RigidbodyConstraints.FreezePosition) == 0)
				transform.position += velocity * step;
			if ((constraints & RigidbodyConstraints.FreezeRotation) == 0 && angularVelocity.magnitude > 0)
				transform.rotation = Quaternion.AngleAxis (angularVelocity.magnitude * step * 180 / (float)Math.PI, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component { }

	public class BoxCollider : Collider {
		public Vector3 center;
	}

	public class CapsuleCollider : Collider {
		public Vector3 center;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct AnimatorStateInfo {
		public float length;
	}

	public class Animator : Behaviour {
		public float stateLength = 1f;
		public SortedDictionary<string, object> parameters = new SortedDictionary<string, object> ();

		public void SetFloat (string name, float value) => parameters [name] = value;
		public float GetFloat (string name) => parameters.TryGetValue (name, out object value) ? (float)value : 0f;
		public void SetBool (string name, bool value) => parameters [name] = value;
		/// <summary>
		/// The layer is ignored and every call reports the fixed stateLength, while Unity reports
		/// the state playing on that layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) => new AnimatorStateInfo { length = stateLength };
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1f;
		public bool isPlaying;

		/// <summary>
		/// Play only sets the flag and prints, and no sound plays; isPlaying stays true until Stop,
		/// whereas Unity clears it when the clip ends.
		/// </summary>
		public void Play ()
		{
			isPlaying = true;
			Debug.Log (name + " plays");
		}

		public void Stop () => isPlaying = false;
	}

	public class Camera : Behaviour {
		public float farClipPlane = 1000f;
	}

	public class Texture : Object { }

	public class Material : Object { }

	public class SkinnedMeshRenderer : Component {
		public Material material;
	}

	public class HideInInspector : Attribute { }

	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	/// <summary>Fetches the address over HTTP when made, so a coroutine that yields it resumes in the next frame.</summary>
	public class WWW {
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		readonly string url;
		readonly byte[] bytes;
		public readonly string error;

		public WWW (string url)
		{
			this.url = url;
			try {
				// The fetch blocks here until it is done or 10 seconds pass, unlike Unity's WWW,
				// which downloads in the background.
				bytes = http.GetByteArrayAsync (url).Result;
			} catch (AggregateException e) {
				error = e.InnerException.Message;
			}
		}

		/// <summary>
		/// Any non-empty reply gives a blank texture named after the address; the bytes are not
		/// decoded as an image, as Unity would do.
		/// </summary>
		public Texture texture => bytes?.Length > 0 ? new Texture { name = url } : null;
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class RawImage : Behaviour {
		public Texture texture;
	}

	public class Image : Behaviour {
		public float fillAmount = 1f;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}
