// Stand-in for UnityEngine (Unity engine API): Behaviour, MonoBehaviour, coroutines and their yield instructions. Not the real engine.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool enabledValue = true;

		// For a MonoBehaviour on an active object, switching runs OnEnable / OnDisable; coroutines keep running.
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour && go != null) World.Refresh(new System.Collections.Generic.List<GameObject> { go });
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// awoken: Awake ran; live: OnEnable ran and no OnDisable since; started: Start ran.
		[NonSerialized] internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = World.FindMethod(GetType(), methodName, 0);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = World.Call(this, m, null) as IEnumerator;
			return routine == null ? null : World.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { World.StopCoroutines(c => ReferenceEquals(c.owner, this) && c.method == methodName); }
		public void StopAllCoroutines() { World.StopCoroutines(c => ReferenceEquals(c.owner, this)); }

		public void Invoke(string methodName, float time) { World.invokes.Add(new World.Invocation(this, methodName, World.time + time)); }
	}

	public class YieldInstruction { }

	// Resumes once this many seconds of scaled time have passed.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine; yielding it waits until it ends. It runs to its first yield when started.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal Coroutine waitFor;
		internal int waitFrame, lastFrame = -1;
		internal double waitUntil = double.NegativeInfinity;

		internal bool Ready()
		{
			if (done || lastFrame == World.frame) return false;
			if (waitFor != null) return waitFor.done;
			return World.frame >= waitFrame && World.time + 1e-6 >= waitUntil;
		}

		internal void Step()
		{
			lastFrame = World.frame;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (done) return;
			if (!more)
			{
				done = true;
				World.coroutines.Remove(this);
				return;
			}
			object y = routine.Current;
			waitFor = null;
			waitFrame = World.frame + 1;
			waitUntil = double.NegativeInfinity;
			if (y is WaitForSeconds) waitUntil = World.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) waitFor = (Coroutine)y;
			else if (y is IEnumerator) waitFor = owner.StartCoroutine((IEnumerator)y);
		}
	}
}
