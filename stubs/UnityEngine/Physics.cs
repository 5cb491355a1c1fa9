// Stand-in for the Unity engine (UnityEngine): colliders, Physics.OverlapSphere and LayerMask, without a physics engine (EngineHost's frame sends the trigger messages of overlapping colliders); the engine is not rebuilt.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// How far the collider reaches from its object's position.
		internal virtual float Reach { get { return 0f; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override float Reach { get { return Mathf.Max(size.x, size.y) / 2f; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override float Reach { get { return radius; } }
	}

	public static class Physics
	{
		// The enabled colliders of active scene objects whose position lies within radius plus their own reach.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (c.enabled && Vector3.Distance(c.transform.position, position) <= radius + c.Reach) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}
}
