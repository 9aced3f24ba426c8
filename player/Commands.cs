// The host's part that the engine would do: it loads scene 0, then reads commands from standard
// input, one a line, runs frames, presses buttons, holds keys, opens contacts and shows objects.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player {

	public static class Commands {
		/// <summary>
		/// Seconds per simulated frame: "wait 1" runs Round(1 / 0.02) = 50 frames, and a wait of
		/// 0.005 rounds to 0 and runs none.
		/// </summary>
		const float Step = 0.02f;

		static Commands ()
		{
			// The static constructor runs before Main, so Host.Load already has a builder when
			// Main loads scene 0.
			Host.Builder = Scenes.Build;
		}

		static void Main ()
		{
			Run ("load 0");
			for (string line; (line = Console.ReadLine ()) != null;) {
				try {
					Run (line);
				} catch (Exception e) {
					// A failing command only prints its message, and the loop goes on reading; Run
					// then skips its LoadPending, so a load the command asked for waits for the
					// next command or frame.
					Console.WriteLine ("error: " + e.Message);
				}
			}
		}

		public static void Run (string line)
		{
			string[] a = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			// An empty or all-space line splits into no words, so FirstOrDefault gives null and
			// the line is skipped.
			switch (a.FirstOrDefault ()) {
			case null:
				return;
			case "wait":
				for (int frames = (int)Math.Round (Number (a [1]) / Step); frames > 0; frames--)
					Host.Frame (Step);
				break;
			case "click":
				// Calls the method on every script of the object; an optional fourth word goes in
				// as a float, which Host.Call converts to the method's parameter type.
				Find (a [1]).SendMessage (a [2], a.Length > 3 ? Number (a [3]) : null);
				break;
			case "hold":
				Input.Hold (Enum.Parse<KeyCode> (a [1]));
				break;
			case "release":
				Input.Release (Enum.Parse<KeyCode> (a [1]));
				break;
			case "axis":
				Input.SetAxis (a [1], Number (a [2]));
				break;
			case "trigger":
			case "collision":
				// After the kind come enter, or any other word for exit, and then two names, as in
				// "trigger enter Truck EndPoint".
				Host.Contact (a [0] == "trigger", a [1] == "enter", Find (a [2]), Find (a [3]));
				break;
			case "move":
				Find (a [1]).transform.position = new Vector3 (Number (a [2]), Number (a [3]), Number (a [4]));
				break;
			case "pref":
				PlayerPrefs.SetInt (a [1], (int)Number (a [2]));
				break;
			case "load":
				// Words after the scene number become the truck level's extra children;
				// Scenes.Build clears them after this build.
				Scenes.LevelChildren = a.Skip (2).ToArray ();
				Host.Load (int.Parse (a [1]));
				break;
			case "show":
				Console.WriteLine (Show (Find (a [1])));
				break;
			default:
				throw new ArgumentException ("unknown command " + a [0]);
			}
			// If the command asked for a scene through Application.LoadLevel, that scene is built
			// now, before the next line is read.
			Host.LoadPending ();
		}

		/// <summary>An object by name (the first), or NAME:N for the N-th of that name; inactive ones count.</summary>
		public static GameObject Find (string name)
		{
			string[] parts = name.Split (':');
			// Counts from 1 in Host.objects order: "Hurdle:3" is the third object named Hurdle,
			// and 0 or a number past the count throws.
			int nth = parts.Length > 1 ? int.Parse (parts [1]) : 1;
			return Host.objects.Where (o => o.name == parts [0]).ElementAtOrDefault (nth - 1) ?? throw new ArgumentException ("no object " + name);
		}

		static float Number (string text) => float.Parse (text, CultureInfo.InvariantCulture);

		// One line: active, position, forward, then each part with what it shows.
		static string Show (GameObject o)
		{
			string line = $"{o.name} active={o.activeInHierarchy} position={o.transform.position} forward={o.transform.forward}";
			foreach (var part in o.GetComponents<Component> ().Where (c => !(c is Transform))) {
				// Only public instance fields of the listed types print, so properties and fields
				// that hold GameObjects or other scripts are left out.
				var fields = part.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance).Where (f => Shown (f.FieldType));
				line += $" | {part.GetType ().Name} " + string.Join (" ", fields.Select (f => f.Name + "=" + Format (f.GetValue (part))));
			}
			return line;
		}

		static bool Shown (Type type) => type.IsPrimitive || type.IsEnum || type == typeof (string) || type == typeof (Vector3)
			|| type == typeof (Texture) || type == typeof (Material) || typeof (IDictionary).IsAssignableFrom (type);

		/// <summary>
		/// Unity objects print by name, and floats print with up to three decimals, so 1.23456
		/// prints as 1.235; dictionaries recurse, so an Animator's parameters print as {name:
		/// value, ...}.
		/// </summary>
		static string Format (object value) => value switch {
			null => "none",
			UnityEngine.Object o => o.name,
			float f => f.ToString ("0.###", CultureInfo.InvariantCulture),
			IDictionary d => "{" + string.Join (", ", d.Keys.Cast<object> ().Select (k => k + ": " + Format (d [k]))) + "}",
			_ => value.ToString ()
		};
	}
}
