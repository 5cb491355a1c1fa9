// Stand-in for the Unity engine (UnityEngine): GameObject (components, active state, tags, Find, SendMessage); the engine is not rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool keepOnLoad;
		bool selfActive = true;
		Transform trans;

		/// <summary>
		/// Any string can be stored here, and CompareTag only compares strings. Unity throws when a
		/// tag that is not defined in the tag manager is assigned, and its CompareTag logs an error
		/// for such a tag.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// No range check is made here, while Unity reports an error for a layer outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			EngineHost.objects.Add(this);
			trans = new Transform();
			trans.gameObject = this;
			components.Add(trans);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return trans; } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy
		{
			get { return selfActive && ((object)trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			EngineHost.SyncTree(this);
		}

		internal void SetActiveQuietly(bool value) { selfActive = value; }

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			EngineHost.Added(c);
			return c;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(type, list, includeInactive);
			return ToArray(type, list);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return (T[])GetComponentsInChildren(typeof(T), includeInactive);
		}

		void Collect(Type type, List<Component> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			foreach (Transform child in trans.children.ToArray())
				child.gameObject.Collect(type, list, includeInactive);
		}

		static Component[] ToArray(Type type, List<Component> list)
		{
			Component[] result = (Component[])Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) result[i] = list[i];
			return result;
		}

		// Active objects of the scene only; "a/b" finds b under a, "/a/b" needs a to be a root.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.objects.ToArray())
			{
				if (!go.inScene || go.destroyed || !go.activeInHierarchy) continue;
				Transform t = go.trans;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}

		// Calls the method on every MonoBehaviour of this active object, private ones too.
		public void SendMessage(string methodName, object value = null)
		{
			bool any = false;
			if (!destroyed && activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && EngineHost.CallMessage(c, methodName, value)) any = true;
			if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
