// Stand-in for the Unity engine (UnityEngine): Behaviour, MonoBehaviour (coroutines, Invoke), yield instructions; the engine is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, live, started;

		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; EngineHost.Sync(this); }
		}

		internal void SetEnabledQuietly(bool value) { isEnabled = value; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value != null ? 1 : 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			return EngineHost.StartRoutine(this, (IEnumerator)r, methodName);
		}

		// By name it stops only the coroutines started by that name, as in Unity 4.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.method == methodName) EngineHost.StopRoutine(c);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.routine == routine) EngineHost.StopRoutine(c);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) EngineHost.StopRoutine(routine); }

		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) EngineHost.StopRoutine(c); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => i.owner == this && i.method == methodName); }
	}

	// What a coroutine may yield; the runner keeps waiting while KeepWaiting is true.
	public class YieldInstruction
	{
		internal virtual bool KeepWaiting { get { return false; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done, endOfFrame;
		internal float waitUntil = -1f;
		internal YieldInstruction waitOn;
		internal int steppedFrame;

		internal Coroutine() { }

		internal override bool KeepWaiting { get { return !done; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal AsyncOperation() { }

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }

		internal override bool KeepWaiting { get { return !isDone; } }
	}
}
