// Stand-in for NGUI (Tasharen UI toolkit): UITweener and TweenAlpha/Scale/Position/Rotation. Not the real NGUI.
using System.Collections.Generic;
using UnityEngine;

// Linear tween in unscaled time, so it plays while Time.timeScale is 0. At the end it applies `to`,
// disables itself and runs onFinished.
public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mTime;
	bool mForward = true;

	protected abstract void Sample(float factor);

	public void ResetToBeginning() {
		mTime = 0f;
		Sample(mForward ? 0f : 1f);
	}

	/// <summary>
	/// Play restarts from the start of the chosen direction here, while NGUI's Play carries on from
	/// the tween's current point and only reverses its direction.
	/// </summary>
	public void Play(bool forward) {
		mForward = forward;
		mTime = 0f;
		enabled = true;
	}

	protected void Update() {
		mTime += Time.unscaledDeltaTime;
		if (mTime < delay) return;
		float f = duration > 0f ? (mTime - delay) / duration : 1f;
		if (f > 1f) f = 1f;
		Sample(mForward ? f : 1f - f);
		if (f < 1f) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f) {
		if (f >= 1f) return b;
		return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor) {
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = factor >= 1f ? to : from + (to - from) * factor;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor) {
		transform.localScale = Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) {
		transform.localPosition = Lerp(from, to, factor);
	}
}

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) {
		transform.localEulerAngles = Lerp(from, to, factor);
	}
}
