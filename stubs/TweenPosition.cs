// Working replacement for the UI tween library's TweenPosition and EventDelegate: a tween moves its
// object's localPosition from `from` to `to` (or back) over `duration` in unscaled time, so it also
// runs while the game is paused, then executes each of onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate {
	readonly MonoBehaviour target;
	readonly string method;

	public EventDelegate (MonoBehaviour target, string method)
	{
		this.target = target;
		this.method = method;
	}

	public void Execute () => Host.Call (target, method);
}

public class TweenPosition : MonoBehaviour {
	public Vector3 from, to;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate> ();
	float factor;
	int direction;

	public void PlayForward () => direction = 1;
	public void PlayReverse () => direction = -1;

	void Update ()
	{
		if (direction == 0)
			return;
		factor = Math.Clamp (factor + direction * Time.unscaledDeltaTime / duration, 0f, 1f);
		transform.localPosition = Vector3.Lerp (from, to, factor);
		if (factor == (direction > 0 ? 1f : 0f)) {
			direction = 0;
			foreach (var finished in onFinished)
				finished.Execute ();
		}
	}
}
