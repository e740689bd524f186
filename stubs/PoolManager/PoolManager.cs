// Stand-in for PoolManager's PoolManager class (PathologicalGames asset, the game's customised copy):
// the spawn pools by name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

        static PoolManager()
        {
            EngineLoop.Resetting += Pools.Clear;
        }

        /// <summary>Drops pools that were destroyed and adds any live pool not registered yet.</summary>
        public static void Init()
        {
            foreach (string key in new List<string>(Pools.Keys))
            {
                if (Pools[key] == null)
                {
                    Pools.Remove(key);
                }
            }
            foreach (SpawnPool pool in Object.FindObjectsOfType<SpawnPool>())
            {
                if (!Pools.ContainsKey(pool.PoolName))
                {
                    Pools.Add(pool.PoolName, pool);
                }
            }
        }
    }
}
