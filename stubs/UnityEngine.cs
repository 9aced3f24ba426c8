// Stand-in for the game engine (UnityEngine), which is not on these machines: the loaded scene's
// objects and scripts, and the frame loop, coroutines, invokes and contacts that the engine runs.
// Plain: only what the game's scripts, its new classes and the player (the host) call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		/// <summary>
		/// Destruction is immediate here: the object and its children leave Host.objects at once,
		/// while Unity delays destruction until after the current Update loop.
		/// </summary>
		public static void Destroy (Object o)
		{
			if (o is GameObject g) {
				foreach (Transform child in g.transform)
					Destroy (child.gameObject);
				g.transform.parent = null;
				Host.objects.Remove (g);
			} else if (o is Component c) {
				c.gameObject.components.Remove (c);
			}
			o.destroyed = true;
		}

		/// <summary>
		/// Only a bare object with the name and tag is made: no components or children are copied
		/// and "(Clone)" is not added to the name, unlike Unity.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject (original.name) { tag = ((GameObject)original).tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Host.objects.Add (this);
		}

		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody rigidbody => GetComponent<Rigidbody> ();

		public void SetActive (bool value) => activeSelf = value;

		public static GameObject Find (string name) => Host.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);

		/// <summary>
		/// Awake does not run when the component is added here; Host.Frame calls it in the next
		/// frame, while Unity calls Awake at once on an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new ()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();
		public T[] GetComponents<T> () where T : Component => components.OfType<T> ().ToArray ();

		/// <summary>
		/// Inactive children are searched too, whereas Unity's GetComponentInChildren skips them by
		/// default.
		/// </summary>
		public T GetComponentInChildren<T> () where T : Component
		{
			return GetComponent<T> () ?? transform.Cast<Transform> ().Select (t => t.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		/// <summary>
		/// A method that no script has is skipped silently, while Unity by default logs an error
		/// for a message with no receiver.
		/// </summary>
		public void SendMessage (string method, object value = null)
		{
			foreach (var script in GetComponents<MonoBehaviour> ())
				Host.Call (script, method, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => GetComponent<AudioSource> ();

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public static void print (object message) => Debug.Log (message);

		public void StartCoroutine (IEnumerator routine) => Host.StartRoutine (this, routine);
		public void StartCoroutine (string method) => StartCoroutine ((IEnumerator)Host.Call (this, method));

		public void InvokeRepeating (string method, float time, float repeatRate)
		{
			Host.invokes.Add (new Host.Invoke { owner = this, method = method, wait = time, rate = repeatRate });
		}

		public void CancelInvoke (string method) => Host.invokes.RemoveAll (i => i.owner == this && i.method == method);
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		public Transform GetChild (int index) => children [index];
		public Transform FindChild (string name) => children.FirstOrDefault (c => c.name == name);
		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();

		public void LookAt (Transform target) => rotation = Quaternion.LookRotation (target.position - position);

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis (angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void Translate (float x, float y, float z, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * new Vector3 (x, y, z) : new Vector3 (x, y, z);
		}
	}

	/// <summary>
	/// The engine's own part: the loaded scene, its frame loop, and the coroutines, invokes and
	/// contacts that run in it. The host (the player) builds scenes through Builder and runs frames.
	/// </summary>
	public static class Host {
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static Action<int> Builder;
		internal static int pendingLevel = -1;
		internal static readonly List<Invoke> invokes = new List<Invoke> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<(bool trigger, GameObject a, GameObject b)> contacts = new List<(bool, GameObject, GameObject)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static int frame;

		internal class Invoke {
			public MonoBehaviour owner;
			public string method;
			public float wait, rate;
		}

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wait;
			public int frame;
		}

		/// <summary>A fresh start of the game: nothing saved, no keys held, time running.</summary>
		public static void Restart ()
		{
			PlayerPrefs.DeleteAll ();
			Input.Clear ();
			Time.timeScale = 1f;
		}

		/// <summary>Clears the scene and has the host build scene <paramref name="level"/>.</summary>
		public static void Load (int level)
		{
			objects.ForEach (o => o.destroyed = true);
			objects.Clear ();
			routines.Clear ();
			invokes.Clear ();
			contacts.Clear ();
			pendingLevel = -1;
			Application.loadedLevel = level;
			Builder (level);
		}

		public static void LoadPending ()
		{
			if (pendingLevel >= 0)
				Load (pendingLevel);
		}

		/// <summary>Opens or closes a trigger or collision contact between two objects.</summary>
		public static void Contact (bool trigger, bool open, GameObject a, GameObject b)
		{
			if (open)
				contacts.Add ((trigger, a, b));
			else
				contacts.Remove ((trigger, a, b));
			Touch ((trigger, a, b), open ? "Enter" : "Exit");
		}

		public static void Frame (float step)
		{
			frame++;
			Time.unscaledDeltaTime = step;
			Time.deltaTime = step * Time.timeScale;
			// Awake runs on every active script, also on those that an Awake activates, before any Start.
			for (var fresh = Fresh (); fresh.Count > 0; fresh = Fresh ())
				foreach (var script in fresh)
					if (!script.awoken && Live (script)) {
						script.awoken = true;
						Call (script, "Awake");
					}
			foreach (var script in Scripts ())
				if (script.enabled && script.awoken && !script.started && Live (script)) {
					script.started = true;
					Call (script, "Start");
				}
			if (Time.timeScale > 0) {
				// FixedUpdate runs once per frame here, with Time.deltaTime; Unity runs it as many
				// times as its fixed step fits into the elapsed time.
				Each ("FixedUpdate");
				foreach (var body in objects.Where (o => o.activeInHierarchy).SelectMany (o => o.GetComponents<Rigidbody> ()).ToList ())
					body.Move (Time.deltaTime);
				foreach (var contact in contacts.ToList ())
					if (contact.a.activeInHierarchy && contact.b.activeInHierarchy)
						Touch (contact, "Stay");
			}
			Each ("Update");
			foreach (var routine in routines.ToList ()) {
				if (!Live (routine.owner))
					routines.Remove (routine);
				else if (routine.frame != frame && (routine.wait -= Time.deltaTime) <= 0.0001f && !Advance (routine))
					routines.Remove (routine);
			}
			foreach (var invoke in invokes.ToList ())
				if (Live (invoke.owner) && (invoke.wait -= Time.deltaTime) <= 0.0001f && invokes.Contains (invoke)) {
					invoke.wait += invoke.rate;
					Call (invoke.owner, invoke.method);
				}
			Each ("LateUpdate");
			Input.EndFrame ();
			LoadPending ();
		}

		internal static void StartRoutine (MonoBehaviour owner, IEnumerator steps)
		{
			var routine = new Routine { owner = owner, steps = steps };
			if (Advance (routine))
				routines.Add (routine);
		}

		// Runs a coroutine to its next yield; false once it has ended.
		static bool Advance (Routine routine)
		{
			routine.frame = frame;
			if (!routine.steps.MoveNext ())
				return false;
			// Only WaitForSeconds delays; any other yielded value, including a nested IEnumerator
			// or a WWW, resumes on the next frame, whereas Unity waits for the nested routine or
			// the download.
			routine.wait = routine.steps.Current is WaitForSeconds w ? w.seconds : 0f;
			return true;
		}

		/// <summary>Calls a script's method by name, public or not, with the value when it takes one.</summary>
		internal static object Call (MonoBehaviour script, string method, object value = null)
		{
			var key = (script.GetType (), method);
			if (!methods.TryGetValue (key, out MethodInfo m))
				methods [key] = m = key.Item1.GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return null;
			var parameters = m.GetParameters ();
			object[] args = parameters.Length == 0 ? null : new [] { value is IConvertible ? Convert.ChangeType (value, parameters [0].ParameterType) : value };
			return m.Invoke (script, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static bool Live (MonoBehaviour script) => !script.destroyed && script.gameObject.activeInHierarchy;
		static List<MonoBehaviour> Scripts () => objects.Where (o => o.activeInHierarchy).SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToList ();
		static List<MonoBehaviour> Fresh () => Scripts ().Where (s => !s.awoken).ToList ();

		static void Each (string method)
		{
			foreach (var script in Scripts ())
				if (script.enabled && script.started && Live (script))
					Call (script, method);
		}

		static void Touch ((bool trigger, GameObject a, GameObject b) contact, string phase)
		{
			Send (contact.a, contact.b, contact.trigger, phase);
			Send (contact.b, contact.a, contact.trigger, phase);
		}

		static void Send (GameObject to, GameObject other, bool trigger, string phase)
		{
			object with = trigger ? other.GetComponent<Collider> () : new Collision { gameObject = other };
			foreach (var script in to.GetComponents<MonoBehaviour> ())
				Call (script, (trigger ? "OnTrigger" : "OnCollision") + phase, with);
		}
	}
}
