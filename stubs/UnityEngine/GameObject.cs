// Stand-in for UnityEngine (Unity engine API): GameObject, Component, Transform. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true, isAsset, keep;
		string tagName = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			World.Attach(this, new Transform());
			World.scene.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		/// <summary>
		/// Any string is taken as a tag here, and null becomes "Untagged"; Unity gives an error for
		/// a tag that is not defined in the project.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get { return selfActive && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed) return;
			selfActive = value;
			World.Refresh(World.Subtree(this));
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			World.Attach(this, c);
			if (c is MonoBehaviour) World.Refresh(new List<GameObject> { this });
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		// Self first, then children depth first; active objects only unless includeInactive.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(transform, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			foreach (Component c in t.gameObject.components)
				if (c is T) list.Add((T)(object)c);
			foreach (Transform child in t.children)
				if (includeInactive || child.gameObject.selfActive) Collect(child, includeInactive, list);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SendMessage(string methodName) { World.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { World.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { World.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { World.SendMessage(this, methodName, value, true, options); }

		// Active scene objects only.
		public static GameObject Find(string name)
		{
			// Only an exact object name matches here; Unity also accepts a hierarchy path with
			// slashes.
			foreach (GameObject go in World.scene)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that no object carries gives an empty array here; Unity throws when the tag is
			// not defined in the project.
			return World.scene.FindAll(go => go.tagName == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		// Engine components that count time (animation, audio, particles) override this.
		internal virtual void Tick(float scaledDt, float unscaledDt) { }
	}

	// Translation and scale only: world position = parent world position + parent lossy scale * local.
	// Euler angles are stored (world = sum along the parents) and read back in [0, 360).
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lpos, lscale = Vector3.one, leuler;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		public Vector3 localEulerAngles { get { return leuler; } set { leuler = Normalize(value); } }

		public Vector3 position
		{
			get { return parentT == null ? lpos : parentT.position + Vector3.Scale(parentT.lossyScale, lpos); }
			set { lpos = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale); }
		}
		public Vector3 lossyScale { get { return parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale); } }
		public Vector3 eulerAngles
		{
			get { return parentT == null ? leuler : Normalize(parentT.eulerAngles + leuler); }
			set { localEulerAngles = parentT == null ? value : value - parentT.eulerAngles; }
		}
		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(Vector3 eulers) { localEulerAngles = leuler + eulers; }
		/// <summary>
		/// The space argument is ignored here, so this always adds to the local Euler angles; Unity
		/// rotates about world axes for Space.World.
		/// </summary>
		public void Rotate(Vector3 eulers, Space relativeTo) { Rotate(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Translate(Vector3 t) { Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space relativeTo) { position = position + (relativeTo == Space.Self ? rotation * t : t); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		// Setting the parent keeps the world position, scale and angles.
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (Dead(p)) p = null;
			for (Transform a = p; a != null; a = a.parentT)
				if (a == this) { Debug.LogError("Cannot make " + name + " a child of itself"); return; }
			Vector3 wp = position, ws = lossyScale, we = eulerAngles;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				lscale = p == null ? ws : Divide(ws, p.lossyScale);
				eulerAngles = we;
			}
			if (p != null) World.SetAsset(go, p.go.isAsset);
			World.Refresh(World.Subtree(go));
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public bool IsChildOf(Transform t)
		{
			for (Transform a = this; a != null; a = a.parentT)
				if (a == t) return true;
			return false;
		}

		// A direct child by name, active or not.
		public Transform FindChild(string name)
		{
			foreach (Transform c in children)
				if (c.name == name) return c;
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal static float Normalize(float a)
		{
			a %= 360f;
			if (a < 0) a += 360f;
			return a >= 360f ? 0f : a;
		}
		internal static Vector3 Normalize(Vector3 v) { return new Vector3(Normalize(v.x), Normalize(v.y), Normalize(v.z)); }
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
	}
}
