// Stand-in for PoolManager's PrefabPool (PathologicalGames asset, the game's customised copy): one
// prefab's instances in a SpawnPool, with how many to preload and how to cull the despawned ones.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    [Serializable]
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool cullDespawned;
        public int cullAbove = 1;
        public int cullDelay = 30;
        public int cullMaxPerPass = 1;

        [NonSerialized] internal List<Transform> spawned = new List<Transform>();
        [NonSerialized] internal List<Transform> despawned = new List<Transform>();
        [NonSerialized] internal float nextCullTime = -1f;
        [NonSerialized] internal bool removed;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        PrefabPool()
        {
        }

        internal int TotalCount
        {
            get { return spawned.Count + despawned.Count; }
        }

        /// <summary>Forgets instances destroyed from outside the pool (with a parent they were left under).</summary>
        internal void Prune(Dictionary<Transform, PrefabPool> owners)
        {
            Predicate<Transform> dead = t =>
            {
                if (t == null)
                {
                    owners.Remove(t);
                    return true;
                }
                return false;
            };
            spawned.RemoveAll(dead);
            despawned.RemoveAll(dead);
        }
    }
}
