// Stand-in for iTween (Bob Berkebile's tween library): the calls the game makes, linear in scaled time. Not the real iTween.
using System.Collections;
using UnityEngine;

// One component per tween, added to the tweened object. At the end: exact end value, then
// SendMessage(oncomplete[, oncompleteparams]) on oncompletetarget (default this object), then it destroys itself.
// When a tween starts (after its delay) it ends the older tweens of its kind on the object, without callbacks.
public class iTween : MonoBehaviour {
	// Accepted and ignored: every tween here is linear.
	public enum EaseType { linear, spring, easeInCirc, easeOutCirc, easeInOutCirc, easeInOutCubic, easeOutQuint }
	public enum LoopType { none, pingPong }

	static int launched;

	int order;
	string kind;     // "move", "scale", "rotate", "color"
	bool by;         // RotateBy: amounts are whole turns added to the start
	bool isChild;    // a child of a color tween's target: no callbacks
	Hashtable args;
	float time, delay, elapsed;
	bool isLocal, pingPong, running, done;
	Vector3[] points;
	Renderer rend;
	Color color0, color1;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", false, false); }

	public static void MoveTo(GameObject target, Vector3 position, float time) {
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", false, false); }

	// Sets the given scale now and tweens back to the current one.
	public static void ScaleFrom(GameObject target, Hashtable args) {
		Vector3 now = target.transform.localScale;
		target.transform.localScale = Axes(args, args.Contains("scale") ? (Vector3)args["scale"] : now);
		Hashtable h = (Hashtable)args.Clone();
		h.Remove("x"); h.Remove("y"); h.Remove("z");
		h["scale"] = now;
		Launch(target, h, "scale", false, false);
	}

	public static void ScaleFrom(GameObject target, Vector3 scale, float time) {
		ScaleFrom(target, Hash("scale", scale, "time", time));
	}

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", false, false); }

	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", true, false); }

	// Sets the color on the renderer materials of the object and its children now, and tweens back.
	public static void ColorFrom(GameObject target, Color color, float time) { ColorFrom(target, color, time, false); }

	static void ColorFrom(GameObject target, Color color, float time, bool child) {
		foreach (Transform c in target.transform) ColorFrom(c.gameObject, color, time, true);
		Hashtable h = Hash("time", time);
		Renderer r = target.GetComponent<Renderer>();
		if (r != null) {
			h["color"] = r.material.color;
			r.material.color = color;
		}
		Launch(target, h, "color", false, child);
	}

	// Tweens the alpha "a" of the renderer materials of the object and its children.
	public static void FadeTo(GameObject target, Hashtable args) { FadeTo(target, args, false); }

	static void FadeTo(GameObject target, Hashtable args, bool child) {
		foreach (Transform c in target.transform) FadeTo(c.gameObject, args, true);
		Launch(target, args, "color", false, child);
	}

	static void Launch(GameObject target, Hashtable args, string kind, bool by, bool child) {
		iTween tw = target.AddComponent<iTween>();
		tw.order = ++launched;
		tw.kind = kind;
		tw.by = by;
		tw.isChild = child;
		tw.args = args;
		tw.time = Num(args, "time", 1f);
		tw.delay = Num(args, "delay", 0f);
		tw.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tw.pingPong = args.Contains("looptype") && args["looptype"].Equals(LoopType.pingPong);
	}

	static float Num(Hashtable args, string key, float def) {
		return args.Contains(key) ? System.Convert.ToSingle(args[key]) : def;
	}

	static Vector3 Axes(Hashtable args, Vector3 v) {
		v.x = Num(args, "x", v.x);
		v.y = Num(args, "y", v.y);
		v.z = Num(args, "z", v.z);
		return v;
	}

	void Update() {
		if (done) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!running) Begin();
		float t = time > 0f ? (elapsed - delay) / time : 1f;
		if (pingPong) {
			t %= 2f;
			Apply(t > 1f ? 2f - t : t);
			return;
		}
		if (t < 1f) {
			Apply(t);
			return;
		}
		Apply(1f);
		done = true;
		if (!isChild && args.Contains("oncomplete")) {
			GameObject to = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			if (args.Contains("oncompleteparams")) to.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
			else to.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
		}
		Destroy(this);
	}

	void Begin() {
		running = true;
		foreach (iTween other in GetComponents<iTween>()) {
			if (other.kind == kind && other.order < order && !other.done) {
				other.done = true;
				Destroy(other);
			}
		}
		Vector3 start;
		switch (kind) {
		case "move":
			start = isLocal ? transform.localPosition : transform.position;
			if (args.Contains("path")) {
				Vector3[] path = (Vector3[])args["path"];
				points = new Vector3[path.Length + 1];
				points[0] = start;
				path.CopyTo(points, 1);
			}
			else points = new Vector3[] { start, Axes(args, args.Contains("position") ? (Vector3)args["position"] : start) };
			break;
		case "scale":
			start = transform.localScale;
			points = new Vector3[] { start, Axes(args, args.Contains("scale") ? (Vector3)args["scale"] : start) };
			break;
		case "rotate":
			start = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			Vector3 end;
			if (by) end = start + new Vector3(Num(args, "x", 0f), Num(args, "y", 0f), Num(args, "z", 0f)) * 360f;
			else {
				// RotateTo turns the short way round.
				end = Axes(args, start);
				start = new Vector3(Near(start.x, end.x), Near(start.y, end.y), Near(start.z, end.z));
			}
			points = new Vector3[] { start, end };
			break;
		case "color":
			rend = GetComponent<Renderer>();
			if (rend == null) break;
			color0 = color1 = rend.material.color;
			if (args.Contains("color")) color1 = (Color)args["color"];
			color1.r = Num(args, "r", color1.r);
			color1.g = Num(args, "g", color1.g);
			color1.b = Num(args, "b", color1.b);
			color1.a = Num(args, "a", color1.a);
			break;
		}
	}

	// The angle equal to a (mod 360) that lies within 180 degrees of b.
	static float Near(float a, float b) {
		float d = ((b - a) % 360f + 540f) % 360f - 180f;
		return b - d;
	}

	void Apply(float p) {
		if (kind == "color") {
			if (rend == null) return;
			rend.material.color = p >= 1f ? color1 : new Color(color0.r + (color1.r - color0.r) * p, color0.g + (color1.g - color0.g) * p,
				color0.b + (color1.b - color0.b) * p, color0.a + (color1.a - color0.a) * p);
			return;
		}
		int n = points.Length - 1;
		Vector3 v;
		if (p >= 1f) v = points[n];
		else {
			float s = p * n;
			int i = (int)s;
			if (i > n - 1) i = n - 1;
			v = points[i] + (points[i + 1] - points[i]) * (s - i);
		}
		if (kind == "move") {
			if (isLocal) transform.localPosition = v;
			else transform.position = v;
		}
		else if (kind == "scale") transform.localScale = v;
		else if (isLocal) transform.localEulerAngles = v;
		else transform.eulerAngles = v;
	}
}
