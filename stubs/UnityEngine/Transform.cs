// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, local and world position, rotation, scale); the engine is not rebuilt.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		/// <summary>
		/// This method is internal here, so game code can only reparent through the parent
		/// property, which keeps the world position; in Unity SetParent is public.
		/// </summary>
		internal void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (newParent == parentTransform) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if ((object)parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
				localScale = new Vector3(ps.x != 0 ? scale.x / ps.x : localScale.x, ps.y != 0 ? scale.y / ps.y : localScale.y, ps.z != 0 ? scale.z / ps.z : localScale.z);
			}
			if (newParent != null) EngineHost.Reparented(gameObject, newParent.gameObject.inScene);
			else EngineHost.SyncTree(gameObject);
		}

		internal void Attach(Transform p) { parentTransform = p; p.children.Add(this); }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentTransform) if (t == p) return true;
			return false;
		}

		// A name or a path "a/b" below this transform; inactive children too.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }

		internal List<Transform> Subtree()
		{
			List<Transform> list = new List<Transform> { this };
			for (int i = 0; i < list.Count; i++) list.AddRange(list[i].children);
			return list;
		}

		Vector3 ToParent(Vector3 p) { return localPosition + localRotation * Vector3.Scale(localScale, p); }

		Vector3 FromParent(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(localScale.x != 0 ? v.x / localScale.x : 0, localScale.y != 0 ? v.y / localScale.y : 0, localScale.z != 0 ? v.z / localScale.z : 0);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = ToParent(p);
			return (object)parentTransform == null ? q : parentTransform.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			return FromParent((object)parentTransform == null ? p : parentTransform.InverseTransformPoint(p));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>
		/// Internal here; Unity exposes lossyScale as a public read-only property.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return (object)parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		/// <summary>
		/// Read-only here; Unity's right can also be set.
		/// </summary>
		public Vector3 right { get { return rotation * Vector3.right; } }

		// Moves along this transform's own axes.
		public void Translate(Vector3 translation) { position += TransformDirection(translation); }

		// Euler angles about this transform's own axes.
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
