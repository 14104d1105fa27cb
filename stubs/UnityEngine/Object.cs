// Stand-in for UnityEngine (Unity engine API): Object (null semantics, Instantiate, Destroy, Find). Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		/// <summary>
		/// Plain reference equality, so a destroyed object is not Equals to null in this stub,
		/// unlike Unity, where Equals follows the same destroyed-is-null rule as ==.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		// A destroyed object compares equal to null and converts to false, as in Unity.
		internal static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = Dead(a), bn = Dead(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }

		// Deferred to the end of the frame, or until t seconds of scaled time have passed.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!Dead(obj)) World.destroys.Add(new KeyValuePair<Object, double>(obj, World.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.keep = true;
		}

		// The first component (or GameObject) of the type on an active scene object, in creation order.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in World.scene)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// Instantiate: copies the hierarchy with every component's fields; references into the original
		// hierarchy (also inside arrays, lists, dictionaries and plain objects) point at the copies.
		static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				Object asset = (Object)memberwiseClone.Invoke(original, null);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject copy = CopyTree(src, null, map, pairs);
			// Copies every instance field that is neither readonly nor NonSerialized, private ones
			// and delegates included, unlike Unity, which copies only serialized fields and leaves
			// private fields without SerializeField at their defaults.
			foreach (Component c in pairs)
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(map[c], CopyValue(f.GetValue(c), map));
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = placed ? position : src.transform.position;
			copy.transform.localEulerAngles = placed ? rotation.eulerAngles : src.transform.eulerAngles;
			World.Refresh(World.Subtree(copy));
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.selfActive = src.selfActive;
			map[src] = go;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			t.lpos = st.lpos;
			t.lscale = st.lscale;
			t.leuler = st.leuler;
			if (parent != null)
			{
				t.parentT = parent;
				parent.children.Add(t);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				World.Attach(go, n);
				map[c] = n;
				pairs.Add(c);
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, t, map, pairs);
			return go;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			Type type = v.GetType();
			if (v is Object || v is string || type.IsValueType || v is MemberInfo || v is YieldInstruction || v is IEnumerator) return v;
			if (v is Delegate)
			{
				Delegate result = null;
				foreach (Delegate d in ((Delegate)v).GetInvocationList())
					result = Delegate.Combine(result, d.Target != null && map.ContainsKey(d.Target) ? Delegate.CreateDelegate(d.GetType(), map[d.Target], d.Method) : d);
				return result;
			}
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				if (a.Rank == 1 && !type.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (type.IsGenericType && type.Namespace == "System.Collections.Generic" && (v is IList || v is IDictionary))
			{
				object n = Activator.CreateInstance(type);
				map[v] = n;
				if (v is IList) foreach (object item in (IList)v) ((IList)n).Add(CopyValue(item, map));
				else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)n)[e.Key] = CopyValue(e.Value, map);
				return n;
			}
			if (type.Namespace != null && type.Namespace.StartsWith("System")) return v;
			// A plain object of the game or its libraries: copied field by field.
			object copy = memberwiseClone.Invoke(v, null);
			map[v] = copy;
			for (Type t = type; t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, CopyValue(f.GetValue(v), map));
			return copy;
		}
	}
}
