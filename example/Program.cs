// The host's frame loop and input: loads the title, then runs commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program {
	public static void Main() {
		Scenes.Register();
		Host.platform = RuntimePlatform.Android;	// the game's target; its store SDKs are Android ones
		Host.SetScreen(1280, 720);
		Host.LoadLevel("Title");
		Host.Run(1f);
		Commands commands = new Commands(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
			commands.Run(line);
	}
}

/// <summary>
/// One command a line: tap X Y · drag X1 Y1 X2 Y2 · click NAME [N] · key escape · joystick X Y [FRAMES] ·
/// joystick up · wait SECONDS · load LEVEL · look. Screen pixels, origin bottom-left.
/// </summary>
public class Commands {
	public float settle = 0.2f;	// frames run after each command so its result shows
	public int dragSteps = 10;
	readonly TextWriter output;

	public Commands(TextWriter output = null) {
		this.output = output ?? Console.Out;
	}

	public void Run(string line) {
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		output.WriteLine("> " + string.Join(" ", a));
		try {
			switch (a[0]) {
				case "tap": Tap(F(a, 1), F(a, 2)); break;
				case "drag": Drag(F(a, 1), F(a, 2), F(a, 3), F(a, 4)); break;
				case "click": Click(a[1], a.Length > 2 ? int.Parse(a[2]) : 1); break;
				case "key": Key(a[1]); break;
				case "joystick": Joystick(a); break;
				case "wait": Host.Run(F(a, 1)); return;
				case "load": Host.LoadLevel(a[1]); break;
				case "look": Look(); return;
				default: output.WriteLine("unknown command: " + a[0]); return;
			}
		} catch (IndexOutOfRangeException) {
			output.WriteLine("missing argument");
			return;
		} catch (FormatException) {
			output.WriteLine("bad number");
			return;
		}
		Host.Run(settle);
	}

	static float F(string[] a, int i) {
		return float.Parse(a[i], CultureInfo.InvariantCulture);
	}

	public void Tap(float x, float y) {
		Host.SetMouse(x, y);
		Host.SetMouseButton(true);
		Host.Frame();
		Host.SetMouseButton(false);
		Host.Frame();
	}

	public void Drag(float x1, float y1, float x2, float y2) {
		Host.SetMouse(x1, y1);
		Host.SetMouseButton(true);
		Host.Frame();
		for (int i = 1; i <= dragSteps; i++) {
			float f = (float)i / dragSteps;
			Host.SetMouse(x1 + (x2 - x1) * f, y1 + (y2 - y1) * f);
			Host.Frame();
		}
		Host.SetMouseButton(false);
		Host.Frame();
	}

	// An NGUI click: OnClick to the n-th active object of that name (a clone matches its prefab's name).
	public void Click(string name, int n) {
		foreach (GameObject go in Host.SceneObjects()) {
			if (!go.activeInHierarchy || (go.name != name && go.name != name + "(Clone)")) continue;
			if (--n > 0) continue;
			go.SendMessage("OnClick");
			return;
		}
		output.WriteLine("no active object " + name);
	}

	void Key(string key) {
		if (key != "escape") {
			output.WriteLine("unknown key: " + key);
			return;
		}
		Host.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Host.SetKey(KeyCode.Escape, false);
	}

	// The joystick raises a move each frame while held; "joystick up" lets go (the arrow puzzle fires).
	void Joystick(string[] a) {
		if (a[1] == "up") {
			Host.JoystickTouchUp();
			return;
		}
		int frames = a.Length > 3 ? int.Parse(a[3]) : 1;
		for (int i = 0; i < frames; i++) {
			Host.JoystickMove(new Vector2(F(a, 1), F(a, 2)));
			Host.Frame();
		}
	}

	// What the screen would show: texts, sprites, textures, sounds, and where to tap colliders.
	public void Look() {
		output.WriteLine("level " + Host.loadedLevel + Modes());
		List<Camera> cams = new List<Camera>();
		foreach (GameObject go in Host.SceneObjects())
			if (go.activeInHierarchy && go.GetComponent<Camera>() != null && go.GetComponent<Camera>().enabled) cams.Add(go.GetComponent<Camera>());
		foreach (GameObject go in Host.SceneObjects()) {
			if (!go.activeInHierarchy) continue;
			string d = Describe(go, cams);
			if (d.Length > 0) output.WriteLine("  " + Path(go.transform) + d);
		}
		// colliders the main camera and the GUI cameras show, with the point to tap
		foreach (Camera cam in cams) {
			if (cam != Camera.main && NGUITools.FindInParents<UIRoot>(cam.gameObject) == null) continue;
			foreach (GameObject go in Host.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				float sx, sy;
				foreach (Collider c in go.GetComponents<Collider>()) {
					if (!c.enabled || !OnScreen(cam, go.transform.position, out sx, out sy)) continue;
					RaycastHit hit;
					bool hits = Physics.Raycast(cam.ScreenPointToRay(new Vector3(sx, sy, 0)), out hit);
					Tappable(go, sx, sy, !hits ? null : hit.collider == c ? go : hit.collider.gameObject);
				}
				foreach (BoxCollider2D c in go.GetComponents<BoxCollider2D>()) {
					Vector3 p = go.transform.position + Vector3.Scale(go.transform.lossyScale, c.center);
					if (!c.enabled || !OnScreen(cam, p, out sx, out sy)) continue;
					RaycastHit2D hit = Physics2D.Raycast(cam.ScreenToWorldPoint(new Vector3(sx, sy, 0)), Vector2.zero);
					Tappable(go, sx, sy, hit.collider == null ? null : hit.collider.gameObject);
				}
			}
		}
	}

	void Tappable(GameObject go, float sx, float sy, GameObject hit) {
		string line = "  tap " + Path(go.transform) + " (" + go.tag + ") at " + Mathf.RoundToInt(sx) + " " + Mathf.RoundToInt(sy);
		if (hit == null) line += " (no hit)";
		else if (hit != go) line += " (covered by " + Path(hit.transform) + ")";
		output.WriteLine(line);
	}

	// Where an orthographic camera shows a world point, if in front of it and on the screen.
	static bool OnScreen(Camera cam, Vector3 p, out float sx, out float sy) {
		Vector3 cp = cam.transform.position;
		float k = Screen.height / 2f / cam.orthographicSize;
		sx = Screen.width / 2f + (p.x - cp.x) * k;
		sy = Screen.height / 2f + (p.y - cp.y) * k;
		return p.z > cp.z && sx >= 0 && sy >= 0 && sx <= Screen.width && sy <= Screen.height;
	}

	static string Modes() {
		string s = "";
		GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
		if (gm != null) s += ", menu mode " + gm.menuMode + ", chapter " + gm.myChapter + ", stage " + gm.myStage;
		PlayManager pm = UnityEngine.Object.FindObjectOfType<PlayManager>();
		if (pm != null) s += ", play mode " + pm.mode + ", moves " + pm.moveCount + (pm.inven_selectItemName != "" ? ", selected " + pm.inven_selectItemName : "");
		if (Time.timeScale == 0) s += ", time stopped";
		return s;
	}

	static string Describe(GameObject go, List<Camera> cams) {
		StringBuilder s = new StringBuilder();
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null && !w.enabled) w = null;	// a disabled widget is not drawn
		UILabel label = w as UILabel;
		if (label != null) s.Append(" \"" + label.text.Replace("\n", "\\n") + "\"");
		UISprite sprite = w as UISprite;
		if (sprite != null && sprite.spriteName != "") s.Append(" sprite=" + sprite.spriteName);
		UI2DSprite sprite2D = w as UI2DSprite;
		if (sprite2D != null && sprite2D.sprite2D != null) s.Append(" sprite=" + sprite2D.sprite2D.name);
		UITexture tex = w as UITexture;
		if (tex != null && tex.mainTexture != null) s.Append(" texture=" + tex.mainTexture.name);
		if (w != null && w.alpha < 1) s.Append(" alpha=" + w.alpha.ToString("0.00", CultureInfo.InvariantCulture));
		Renderer r = go.GetComponent<Renderer>();
		float x = 0, y = 0;
		if (r != null && r.enabled && cams.Exists(c => OnScreen(c, go.transform.position, out x, out y))) {
			s.Append(" renderer at " + Mathf.RoundToInt(x) + " " + Mathf.RoundToInt(y));
			if (r.material.mainTexture != null) s.Append(" texture=" + r.material.mainTexture.name);
			if (r.material.color.a < 1) s.Append(" alpha=" + r.material.color.a.ToString("0.00", CultureInfo.InvariantCulture));
		}
		foreach (AudioSource a in go.GetComponents<AudioSource>())
			if (a.isPlaying && a.clip != null) s.Append(" playing=" + a.clip.name + (a.volume == 0 ? " (muted)" : ""));
		Animation anim = go.GetComponent<Animation>();
		if (anim != null && anim.isPlaying) s.Append(" animating");
		ParticleSystem ps = go.GetComponent<ParticleSystem>();
		if (ps != null && ps.isPlaying) s.Append(" particles");
		if (go.GetComponent<UIButton>() != null) s.Append(" [button]");
		return s.ToString();
	}

	static string Path(Transform t) {
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
