using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

// The engine stand-in is static state, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh and drives it with the player's own commands.</summary>
public abstract class Play {
	readonly StringWriter output = new StringWriter ();

	protected Play ()
	{
		Host.Restart ();
		Console.SetOut (output);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Run (params string[] lines)
	{
		output.GetStringBuilder ().Clear ();
		foreach (string line in lines)
			Commands.Run (line);
		return output.ToString ();
	}

	protected static GameObject Obj (string name) => Commands.Find (name);
	protected static T Get<T> (string name) where T : Component => Obj (name).GetComponent<T> ();
	protected static float Y (string name) => Obj (name).transform.localPosition.y;
}
