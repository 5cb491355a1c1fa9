// Stand-in for PoolManager (PathologicalGames pooling library): the registry of spawn pools by name.
using System.Collections.Generic;

namespace PathologicalGames
{
	public static class PoolManager
	{
		// Every SpawnPool in the scene, under its poolName; pools add themselves in Awake and leave in OnDestroy.
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}
}
