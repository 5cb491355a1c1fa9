// Stand-in for the Unity engine (UnityEngine): the host's frame loop (with the physics step's trigger messages), scene and prefab registry, script lifecycle, Destroy and Instantiate; the engine is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class InvokeEntry { internal MonoBehaviour owner; internal string method; internal float due, rate; }

		public static float FrameStep = 0.02f;
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		// Lays out the objects of the named scene; called by a level load.
		public static Action<string> SceneLayout;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
		static List<int> loadFrames = new List<int>();
		static Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		static HashSet<(Collider a, Collider b)> touching = new HashSet<(Collider a, Collider b)>();
		static bool inFrame;

		// ---- host API ----

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void RunSeconds(float s) { RunFrames((int)Math.Ceiling(s / FrameStep - 1e-4)); }

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear();
			assets.Clear(); doomed.Clear(); loads.Clear(); loadFrames.Clear(); touching.Clear();
			Time.Reset();
			Input.Clear();
			Application.loadedLevelName = "";
			Application.HostQuit = false;
			Application.HostOpenedURL = null;
			Debug.Errors.Clear();
			AndroidJavaObject.Clear();
		}

		public static GameObject NewPrefab(string name) { return new GameObject(name, false); }

		public static void AddPrefab(string path, Object asset) { assets[path] = asset; }

		public static void Place(GameObject root)
		{
			foreach (Transform t in root.transform.Subtree()) t.gameObject.inScene = true;
			SyncTree(root);
		}

		// ---- the frame ----

		static void Frame()
		{
			inFrame = true;
			Time.Advance(FrameStep);
			Input.NextFrame();
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.live || b.started || b.destroyed) continue;
				b.started = true;
				IEnumerator r = Call(b, "Start") as IEnumerator;
				if (r != null) StartRoutine(b, r, null);
			}
			// This runs exactly once per frame, whatever FrameStep is. Unity runs FixedUpdate on
			// its own fixed timestep, which may be zero or several times in one frame.
			RunAll("FixedUpdate");
			Triggers();
			RunAll("Update");
			RunRoutines(false);
			RunInvokes();
			RunAll("LateUpdate");
			RunRoutines(true);
			for (int i = 0; i < loads.Count; i++)
			{
				if (loads[i].Value != null && loadFrames[i] == Time.frameCount) { loads[i].Value.progress = 0.5f; continue; }
				KeyValuePair<string, AsyncOperation> load = loads[i];
				loads.RemoveAt(i); loadFrames.RemoveAt(i);
				LoadNow(load.Key);
				if (load.Value != null) { load.Value.progress = 1f; load.Value.isDone = true; }
				break;
			}
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
			{
				if (d.Value > Time.time + 1e-4f) continue;
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			inFrame = false;
		}

		// The physics step's trigger messages: a pair of enabled colliders on active scene objects, one
		// of them a trigger, gets OnTriggerEnter on each side's object when they come within the sum of
		// their reaches, and OnTriggerExit when they part; a pair one side of which is disabled,
		// deactivated or destroyed is dropped without a message.
		static void Triggers()
		{
			List<Collider> all = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.enabled) all.Add(c);
			HashSet<Collider> live = new HashSet<Collider>(all);
			touching.RemoveWhere(p => !live.Contains(p.a) || !live.Contains(p.b));
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Unlike Unity, neither side needs a Rigidbody here, and each collider counts
					// as a sphere of its Reach around its position. OnTriggerStay is never sent,
					// while Unity sends it every physics step while two colliders overlap.
					if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject || !Live(a) || !Live(b)) continue;
					bool near = Vector3.Distance(a.transform.position, b.transform.position) <= a.Reach + b.Reach;
					string message = near && touching.Add((a, b)) ? "OnTriggerEnter" : !near && touching.Remove((a, b)) ? "OnTriggerExit" : null;
					if (message == null) continue;
					Message(a.gameObject, message, b);
					Message(b.gameObject, message, a);
				}
		}

		static bool Live(Collider c) { return c.enabled && !c.destroyed && c.gameObject.activeInHierarchy; }

		// A message to every script of the object, with no error where none takes it.
		static void Message(GameObject go, string name, object value)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy) CallMessage(c, name, value);
		}

		static void RunAll(string method)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && b.started && !b.destroyed) Call(b, method);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.due > Time.time + 1e-4f || !invokes.Contains(e)) continue;
				if (e.rate < 0) invokes.Remove(e);
				else e.due += e.rate;
				if (Find(e.owner.GetType(), e.method, 0) == null) Debug.LogError("Trying to Invoke method: " + e.method + " couldn't be called.");
				else Call(e.owner, e.method);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.gameObject.inScene || !owner.gameObject.activeInHierarchy || owner.destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
			owner.coroutines.Add(c);
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopRoutine(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
			c.owner.coroutines.Remove(c);
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done || c.endOfFrame != endOfFrame) continue;
				if (!endOfFrame && (c.steppedFrame == Time.frameCount || (c.waitUntil >= 0 && Time.time + 1e-4f < c.waitUntil))) continue;
				if (c.waitOn != null && c.waitOn.KeepWaiting) continue;
				Step(c);
			}
		}

		static void Step(Coroutine c)
		{
			c.steppedFrame = Time.frameCount;
			c.waitOn = null; c.waitUntil = -1f; c.endOfFrame = false;
			bool more = false;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); }
			if (c.done) return;
			if (!more)
			{
				// A coroutine waiting for this one goes on at once, as in Unity.
				StopRoutine(c);
				foreach (Coroutine w in routines.ToArray()) if (w.waitOn == c && !w.done) Step(w);
				return;
			}
			object y = c.routine.Current;
			if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is WaitForEndOfFrame) c.endOfFrame = true;
			else if (y is IEnumerator) c.waitOn = StartRoutine(c.owner, (IEnumerator)y, null);
			else c.waitOn = y as YieldInstruction;
		}

		// ---- lifecycle ----

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			return Find(type, name, args) ?? Find(type, name, 1 - args);
		}

		static MethodInfo Find(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		internal static object Call(Component target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			return m == null ? null : Invoke(m, target, null);
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		// A message by name with 0 or 1 argument; false when the component has no such method.
		internal static bool CallMessage(Component target, string name, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), name, value != null ? 1 : 0);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object arg = value;
			if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
			Invoke(m, target, ps.Length == 1 ? new object[] { arg } : null);
			return true;
		}

		// Brings a script's calls in line with its state: Awake once its object is active in the
		// scene, OnEnable/OnDisable as it goes live or stops; an inactive object's coroutines stop.
		internal static void Sync(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if ((object)mb == null) return;
			GameObject go = b.gameObject;
			if (!b.destroyed && go.inScene && go.activeInHierarchy && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
			bool live = !b.destroyed && b.awoken && b.enabled && go.inScene && go.activeInHierarchy;
			if (live && !b.live) { b.live = true; Call(b, "OnEnable"); }
			else if (!live && b.live) { b.live = false; Call(b, "OnDisable"); }
			if (!go.activeInHierarchy || !go.inScene || b.destroyed) mb.StopAllCoroutines();
		}

		internal static void SyncTree(GameObject root)
		{
			foreach (Transform t in root.transform.Subtree())
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is Behaviour) Sync((Behaviour)c);
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			if (c is Behaviour) Sync((Behaviour)c);
		}

		// A hierarchy joins the scene or the prefabs with its new parent.
		internal static void Reparented(GameObject go, bool parentInScene)
		{
			foreach (Transform t in go.transform.Subtree()) t.gameObject.inScene = parentInScene;
			SyncTree(go);
		}

		// ---- destroy ----

		internal static void DestroyLater(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<Transform> tree = go.transform.Subtree();
				foreach (Transform t in tree)
					foreach (Component c in t.gameObject.components.ToArray()) Disable(c);
				foreach (Transform t in tree)
					foreach (Component c in t.gameObject.components.ToArray()) Kill(c);
				foreach (Transform t in tree) { t.gameObject.destroyed = true; objects.Remove(t.gameObject); }
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (comp is Transform) Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
			else if (comp != null)
			{
				Disable(comp);
				Kill(comp);
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void Disable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.live) { b.live = false; Call(b, "OnDisable"); }
		}

		static void Kill(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) Call(mb, "OnDestroy");
			c.destroyed = true;
			if ((object)mb == null) return;
			mb.StopAllCoroutines();
			behaviours.Remove(mb);
			invokes.RemoveAll(i => i.owner == mb);
		}

		// ---- levels ----

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			if (!inFrame && op == null) { LoadNow(name); return; }
			loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			loadFrames.Add(Time.frameCount);
		}

		static void LoadNow(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.inScene && !go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			// A name that is not in the build list gives level -1 and still clears the scene and
			// sets loadedLevelName here. Unity logs an error for such a name and loads nothing.
			int level = Application.LevelIndex(name);
			Application.loadedLevelName = name;
			if (SceneLayout != null) SceneLayout(name);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy) CallMessage(b, "OnLevelWasLoaded", level);
		}

		// ---- instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			Place(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.SetActiveQuietly(src.activeSelf);
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) go.transform.Attach(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				if (copy is MonoBehaviour) behaviours.Add((MonoBehaviour)copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		// Every instance field below the engine's own classes, references into the copied
		// hierarchy pointing at their copies; arrays and lists are copied, delegates are not.
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			// Unity's Instantiate copies only serialized fields, that is public ones or ones
			// marked for serialization, and deep-copies serializable class values. This stub
			// copies every instance field, private ones included, and shares any other class
			// instance between the source and the copy.
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(dst, Remap(f.GetValue(src), map));
			if (src is Behaviour) ((Behaviour)dst).SetEnabledQuietly(((Behaviour)src).enabled);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object o = value as Object;
			Object mapped;
			if ((object)o != null) return map.TryGetValue(o, out mapped) ? mapped : value;
			Array a = value as Array;
			if (a != null)
			{
				if (a.Rank > 1) return a.Clone();
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			return value;
		}
	}
}
