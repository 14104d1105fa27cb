// Stand-in for NGUI (Tasharen UI toolkit): widgets, button, root, NGUITools, EventDelegate. Not the real NGUI.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;
}

public class UITexture : UIWidget {
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIRoot : MonoBehaviour {
	// Virtual pixel height of the UI; the real one derives it from its scaling style.
	public int activeHeight = 720;
}

public class UIButton : MonoBehaviour {
	public Color defaultColor = Color.white;
	public Sprite normalSprite2D;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// NGUI sends OnClick to the touched object; the host does the same with SendMessage("OnClick").
	void OnClick() {
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public static class NGUITools {
	public static T FindInParents<T>(GameObject go) where T : Component {
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent) {
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}

public class EventDelegate {
	MonoBehaviour mTarget;
	string mMethodName;
	MethodInfo mMethod;

	public EventDelegate(MonoBehaviour target, string methodName) {
		mTarget = target;
		mMethodName = methodName;
	}

	// Calls the target's parameterless method by name, private ones too; a destroyed target is skipped.
	public void Execute() {
		if (mTarget == null) return;
		if (mMethod == null) {
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (System.Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
				mMethod = t.GetMethod(mMethodName, flags, null, System.Type.EmptyTypes, null);
			if (mMethod == null) {
				Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
				return;
			}
		}
		mMethod.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}
}
