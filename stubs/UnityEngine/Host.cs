// Stand-in for UnityEngine (Unity engine API): the host's controls (Host), the engine's world and frame loop,
// Time, Screen, Input, Application, Debug, Gizmos, AddComponentMenu. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// What the host (example or test) drives: levels, frames, input, screen, platform.
	public static class Host
	{
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static string loadedLevel { get; private set; } = "";

		// A fresh world: every object gone (kept ones too), PlayerPrefs, pending loads, invokes, coroutines,
		// input, time, screen 1280x720, platform WindowsPlayer, Random seed 0. Registered levels stay.
		public static void Reset()
		{
			foreach (GameObject go in World.scene.ToArray()) World.Forget(go);
			foreach (GameObject go in World.assets.ToArray()) World.Forget(go);
			World.scene.Clear();
			World.assets.Clear();
			World.coroutines.Clear();
			World.invokes.Clear();
			World.destroys.Clear();
			World.touching.Clear();
			World.colliders.Clear();
			World.pendingLevel = null;
			World.loading = false;
			World.frame = 0;
			World.time = World.realTime = 0;
			World.deltaTime = World.unscaledDeltaTime = 0;
			World.timeScale = 1f;
			PlayerPrefs.DeleteAll();
			Resources.cache.Clear();
			Input.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			platform = RuntimePlatform.WindowsPlayer;
			Random.seed = 0;
			loadedLevel = "";
		}

		public static void RegisterLevel(string name, Action build) { levels[name] = build; }

		// Now: destroys the scene objects not kept by DontDestroyOnLoad, runs the level's builder, then Awake
		// and OnEnable of what it made, in creation order.
		public static void LoadLevel(string name)
		{
			Action build;
			if (!levels.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (GameObject go in World.scene.ToArray())
				if (go.transform.parentT == null && !go.keep) World.DestroyNow(go);
			loadedLevel = name;
			World.loading = true;
			try { build(); }
			finally { World.loading = false; }
			World.Refresh(World.scene.ToArray());
		}

		// One frame: input edges, time (and the clocks of animations, sounds, particles), Start where due,
		// Update, coroutines, invokes, triggers, deferred destroys, then a pending Application.LoadLevel.
		// dt is unscaled.
		public static void Frame(float dt = 1f / 30f)
		{
			World.frame++;
			Input.BeginFrame();
			World.unscaledDeltaTime = dt;
			World.deltaTime = dt * World.timeScale;
			World.time += World.deltaTime;
			World.realTime += dt;
			foreach (GameObject go in World.scene.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) c.Tick(World.deltaTime, dt);
			World.RunStarts();
			World.RunUpdates();
			World.RunCoroutines();
			World.RunInvokes();
			World.RunTriggers();
			World.RunDestroys();
			if (World.pendingLevel != null)
			{
				string level = World.pendingLevel;
				World.pendingLevel = null;
				LoadLevel(level);
			}
		}

		// Frames until `seconds` of unscaled time have passed.
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			int n = (int)Math.Ceiling(seconds / dt - 1e-4);
			for (int i = 0; i < n; i++) Frame(dt);
		}

		public static void SetMouse(float x, float y) { Input.mouse = new Vector3(x, y, 0); }
		public static void SetMouseButton(bool down) { Input.held = down; }
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) Input.keys.Add(key);
			else Input.keys.Remove(key);
		}
		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		// A new asset GameObject, outside the scene; children parented under it are assets too.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			World.SetAsset(go, true);
			return go;
		}

		public static void JoystickMove(Vector2 axis) { EasyJoystick.RaiseMove(axis); }
		public static void JoystickTouchUp() { EasyJoystick.RaiseTouchUp(); }

		// Every scene object, active or not, in creation order.
		public static IEnumerable<GameObject> SceneObjects() { return World.scene.ToArray(); }
	}

	// The engine's state and the work of a frame.
	internal static class World
	{
		internal static readonly List<GameObject> scene = new List<GameObject>(), assets = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static HashSet<long> touching = new HashSet<long>();
		internal static readonly Dictionary<int, Collider> colliders = new Dictionary<int, Collider>();
		internal static string pendingLevel;
		internal static bool loading;
		internal static int frame;
		internal static double time, realTime;
		internal static float deltaTime, unscaledDeltaTime, timeScale = 1f;

		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double at;
			internal Invocation(MonoBehaviour owner, string method, double at)
			{
				this.owner = owner;
				this.method = method;
				this.at = at;
			}
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
		}

		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(go.transform, list);
			return list;
		}
		static void AddTree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children) AddTree(c, list);
		}

		internal static void SetAsset(GameObject root, bool asset)
		{
			foreach (GameObject go in Subtree(root))
			{
				if (go.isAsset == asset) continue;
				go.isAsset = asset;
				(asset ? scene : assets).Remove(go);
				(asset ? assets : scene).Add(go);
			}
		}

		static bool Eligible(MonoBehaviour mb) { return !mb.destroyed && !mb.go.isAsset && mb.go.activeInHierarchy; }

		// Brings the behaviours of these objects in line with their state: Awake (once) and OnEnable for
		// enabled behaviours of active scene objects, OnDisable for those no longer enabled or active; an
		// object that is no longer active loses its coroutines. While a builder runs this waits.
		internal static void Refresh(IList<GameObject> objects)
		{
			if (loading) return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (MonoBehaviour mb in list)
			{
				if (!Eligible(mb))
				{
					StopCoroutines(c => ReferenceEquals(c.owner, mb));
					if (mb.live)
					{
						mb.live = false;
						Message(mb, "OnDisable");
					}
				}
				else if (!mb.enabled && mb.live)
				{
					mb.live = false;
					Message(mb, "OnDisable");
				}
			}
			foreach (MonoBehaviour mb in list)
			{
				if (mb.awoken || !Eligible(mb)) continue;
				mb.awoken = true;
				Message(mb, "Awake");
			}
			foreach (MonoBehaviour mb in list)
			{
				if (mb.live || !mb.awoken || !mb.enabled || !Eligible(mb)) continue;
				mb.live = true;
				Message(mb, "OnEnable");
			}
		}

		// ---- messages by reflection (private methods too) ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived instance method with that name and argument count (0 or 1).
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition) { found = m; break; }
			methods[key] = found;
			return found;
		}

		// Exceptions are logged and do not stop the caller, as in Unity.
		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		static object Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			return m == null ? null : Call(mb, m, null);
		}

		// To every MonoBehaviour of an active object, enabled or not; a method with one parameter takes the value.
		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				MethodInfo m = (hasValue ? FindMethod(mb.GetType(), name, 1) : null) ?? FindMethod(mb.GetType(), name, 0);
				if (m == null) continue;
				received = true;
				Call(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!Eligible(owner))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.method = method;
			coroutines.Add(c);
			c.Step();
			return c;
		}

		// A stopped coroutine counts as ended for those waiting on it.
		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (which(c))
				{
					c.done = true;
					coroutines.Remove(c);
				}
		}

		// Each coroutine resumes at most once a frame; one that waits on another resumes in the frame it ends.
		internal static void RunCoroutines()
		{
			bool progress = true;
			while (progress)
			{
				progress = false;
				foreach (Coroutine c in coroutines.ToArray())
					if (c.Ready())
					{
						c.Step();
						progress = true;
					}
			}
		}

		internal static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (time + 1e-6 < i.at) continue;
				invokes.Remove(i);
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.owner, m, null);
			}
		}

		// ---- the frame's behaviour phases ----

		internal static void RunStarts()
		{
			for (int pass = 0, any = 1; any == 1 && pass < 100; pass++)
			{
				any = 0;
				foreach (GameObject go in scene.ToArray())
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null || !mb.live || mb.started || mb.destroyed) continue;
						mb.started = true;
						any = 1;
						IEnumerator routine = Message(mb, "Start") as IEnumerator;
						if (routine != null && Eligible(mb)) StartCoroutine(mb, routine, "Start");
					}
			}
		}

		internal static void RunUpdates()
		{
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.live && mb.started && !mb.destroyed) Message(mb, "Update");
				}
		}

		// Pairs of enabled colliders of active scene objects, at least one a trigger, whose bounds overlap:
		// OnTriggerEnter when the overlap starts, OnTriggerExit when it ends, to the scripts of both objects.
		internal static void RunTriggers()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in scene)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled) all.Add((Collider)c);
			HashSet<long> now = new HashSet<long>();
			List<long> entered = new List<long>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.go == b.go || (!a.isTrigger && !b.isTrigger) || !a.bounds.Intersects(b.bounds)) continue;
					long key = a.serial < b.serial ? ((long)a.serial << 32) | (uint)b.serial : ((long)b.serial << 32) | (uint)a.serial;
					colliders[a.serial] = a;
					colliders[b.serial] = b;
					now.Add(key);
					if (!touching.Contains(key)) entered.Add(key);
				}
			List<long> exited = new List<long>();
			foreach (long key in touching)
				if (!now.Contains(key)) exited.Add(key);
			touching = now;
			foreach (long key in entered) Touch(key, "OnTriggerEnter");
			foreach (long key in exited)
			{
				Collider a, b;
				if (colliders.TryGetValue((int)(key >> 32), out a) && colliders.TryGetValue((int)key, out b)
					&& a.enabled && b.enabled && a.go.activeInHierarchy && b.go.activeInHierarchy)
					Touch(key, "OnTriggerExit");
			}
			foreach (int serial in new List<int>(colliders.Keys))
				if (colliders[serial].destroyed) colliders.Remove(serial);
		}

		static void Touch(long key, string message)
		{
			Collider a = colliders[(int)(key >> 32)], b = colliders[(int)key];
			SendTrigger(a.go, message, b);
			SendTrigger(b.go, message, a);
		}

		static void SendTrigger(GameObject go, string message, Collider other)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), message, 1);
				if (m != null) Call(mb, m, new object[] { other });
			}
		}

		// ---- destroying ----

		internal static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> d in destroys.ToArray())
			{
				if (time + 1e-6 < d.Value) continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		// A GameObject goes with its children (OnDisable, then OnDestroy where Awake ran); a component alone
		// leaves its object.
		internal static void DestroyNow(Object o)
		{
			if (Object.Dead(o)) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				List<GameObject> tree = Subtree(go);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) Retire(c);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					scene.Remove(g);
					assets.Remove(g);
				}
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
			else if (o is Component)
			{
				Component c = (Component)o;
				Retire(c);
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Retire(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(x => ReferenceEquals(x.owner, mb));
				invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
				if (mb.live)
				{
					mb.live = false;
					Message(mb, "OnDisable");
				}
				if (mb.awoken) Message(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// Host.Reset: gone without messages.
		internal static void Forget(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}
	}

	public static class Time
	{
		public static float time { get { return (float)World.time; } }
		public static float deltaTime { get { return World.deltaTime; } }
		public static float unscaledDeltaTime { get { return World.unscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)World.realTime; } }
		public static float timeScale
		{
			get { return World.timeScale; }
			set { World.timeScale = Math.Max(0f, value); }
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	// The left mouse button (0) and keys, as set by the host; the edges are taken at the start of a frame.
	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool held;
		static bool wasHeld, down, up;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();

		internal static void Reset()
		{
			mouse = Vector3.zero;
			held = wasHeld = down = up = false;
			keys.Clear();
			keysNow.Clear();
			keysBefore.Clear();
		}

		internal static void BeginFrame()
		{
			down = held && !wasHeld;
			up = !held && wasHeld;
			wasHeld = held;
			keysBefore = keysNow;
			keysNow = new HashSet<KeyCode>(keys);
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && wasHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key) && !keysBefore.Contains(key); }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.platform; } }
		public static string loadedLevelName { get { return Host.loadedLevel; } }

		// Happens at the end of the current frame.
		public static void LoadLevel(string name) { World.pendingLevel = name; }
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	// One line on standard output each; errors and exceptions start with "ERROR: ".
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log("ERROR: " + message); }
		// The exception and the frames of the code that threw it (the engine's reflection frames left out).
		public static void LogException(Exception e)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(e.GetType().FullName + ": " + e.Message);
			foreach (string line in (e.StackTrace ?? "").Split('\n'))
				if (!line.Contains(" System.Reflection.") && !line.Contains(" UnityEngine.World.")) sb.Append('\n').Append(line.TrimEnd());
			LogError(sb.ToString());
		}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	// Editor drawing: nothing to do outside the editor.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
		public string componentMenu { get; private set; }
	}
}

// Stand-in for UnityEngine.SocialPlatforms: imported by a script, nothing of it is used.
namespace UnityEngine.SocialPlatforms
{
	internal static class Placeholder { }
}
