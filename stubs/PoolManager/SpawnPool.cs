// Stand-in for PoolManager (PathologicalGames pooling library): SpawnPool, which spawns instances of its prefabs by name and keeps despawned ones for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		// Empty means the GameObject's name.
		public string poolName = "";
		// The prefabs this pool spawns, looked up by name; the host fills it with AddPrefab.
		readonly List<Transform> prefabList = new List<Transform>();

		readonly Dictionary<string, List<Transform>> spawned = new Dictionary<string, List<Transform>>();
		readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();
		readonly Dictionary<string, int> made = new Dictionary<string, int>();

		void Awake()
		{
			if (poolName == "")
				poolName = gameObject.name;
			PoolManager.Pools[poolName] = this;
		}

		void OnDestroy()
		{
			SpawnPool p;
			if (PoolManager.Pools.TryGetValue(poolName, out p) && p == this)
				PoolManager.Pools.Remove(poolName);
		}

		// Host: hands the pool a prefab (built with EngineHost.NewPrefab), spawned by its name.
		public void AddPrefab(Transform prefab) { prefabList.Add(prefab); }

		// A despawned instance of that prefab, or a new one named "<prefab>(Clone)001", "(Clone)002"..., active under the pool. Null if the pool has no such prefab.
		public Transform Spawn(string prefabName)
		{
			Transform prefab = prefabList.Find(p => p != null && p.name == prefabName);
			if (prefab == null)
			{
				Debug.LogError("SpawnPool " + poolName + ": no prefab \"" + prefabName + "\"");
				return null;
			}
			List<Transform> free = List(despawned, prefabName);
			free.RemoveAll(t => t == null);
			Transform inst;
			if (free.Count > 0)
			{
				inst = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
			else
			{
				int n;
				made.TryGetValue(prefabName, out n);
				made[prefabName] = ++n;
				inst = ((GameObject)Object.Instantiate(prefab.gameObject)).transform;
				inst.name = prefabName + "(Clone)" + n.ToString("000");
			}
			inst.parent = transform;
			inst.gameObject.SetActive(true);
			List(spawned, prefabName).Add(inst);
			return inst;
		}

		// Deactivates an instance of this pool and keeps it, back under the pool, for the next Spawn.
		public void Despawn(Transform instance)
		{
			foreach (KeyValuePair<string, List<Transform>> kv in spawned)
			{
				if (!kv.Value.Remove(instance))
					continue;
				instance.gameObject.SetActive(false);
				instance.parent = transform;
				List(despawned, kv.Key).Add(instance);
				return;
			}
			Debug.LogWarning("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
		}

		public void DespawnAll()
		{
			List<Transform> all = new List<Transform>();
			foreach (List<Transform> l in spawned.Values)
			{
				l.RemoveAll(t => t == null);
				all.AddRange(l);
			}
			foreach (Transform t in all)
				Despawn(t);
		}

		static List<Transform> List(Dictionary<string, List<Transform>> d, string key)
		{
			List<Transform> l;
			if (!d.TryGetValue(key, out l))
				d[key] = l = new List<Transform>();
			return l;
		}
	}
}
