// Stand-in for PoolManager's SpawnPool (PathologicalGames asset, the game's customised copy): spawns
// prefabs by name, reusing despawned instances, loads an unknown prefab through the pool's loader,
// and culls despawned instances as each prefab pool's settings ask.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        public int resCullAbove = 1;
        public int resCullDelay = 30;
        public int resCullMaxPerPass = 1;

        readonly Dictionary<string, Transform> prefabsByName = new Dictionary<string, Transform>();
        readonly Dictionary<string, PrefabPool> poolsByName = new Dictionary<string, PrefabPool>();
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
        readonly Dictionary<Transform, PrefabPool> owners = new Dictionary<Transform, PrefabPool>(ReferenceEqualityComparer.Instance);

        public Dictionary<string, Transform> prefabs
        {
            get { return prefabsByName; }
        }

        /// <summary>The name the pool is found under in PoolManager.Pools: its object's name, less "(Clone)".</summary>
        internal string PoolName
        {
            get
            {
                string n = name;
                return n.EndsWith("(Clone)") ? n.Substring(0, n.Length - "(Clone)".Length) : n;
            }
        }

        void Awake()
        {
            PoolManager.Pools[PoolName] = this;
            foreach (PrefabPool prefabPool in _perPrefabPoolOptions.ToArray())
            {
                CreatePrefabPool(prefabPool);
            }
        }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(PoolName, out registered) && ReferenceEquals(registered, this))
            {
                PoolManager.Pools.Remove(PoolName);
            }
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool.prefab == null)
            {
                Debug.LogError(name + ": a prefab pool has no prefab");
                return;
            }
            string prefabName = prefabPool.prefab.name;
            if (poolsByName.ContainsKey(prefabName))
            {
                Debug.LogWarning(name + " already has a pool for " + prefabName);
                return;
            }
            prefabPool.removed = false;
            prefabsByName.Add(prefabName, prefabPool.prefab);
            poolsByName.Add(prefabName, prefabPool);
            prefabPools.Add(prefabPool);
            for (int i = prefabPool.TotalCount; i < prefabPool.preloadAmount; i++)
            {
                Transform instance = Instantiate(prefabPool.prefab, transform);
                instance.gameObject.SetActive(false);
                owners[instance] = prefabPool;
                prefabPool.despawned.Add(instance);
            }
        }

        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabName, null);
        }

        /// <summary>Hands out a despawned instance or a new one, active, under the parent (or the pool).</summary>
        public Transform Spawn(string prefabName, Transform parent)
        {
            if (!poolsByName.ContainsKey(prefabName))
            {
                LoadPrefabPool(prefabName);
            }
            PrefabPool prefabPool;
            if (!poolsByName.TryGetValue(prefabName, out prefabPool))
            {
                Debug.LogError(name + " has no prefab " + prefabName);
                return null;
            }
            if (parent == null)
            {
                parent = transform;
            }
            prefabPool.Prune(owners);
            Transform instance;
            if (prefabPool.despawned.Count > 0)
            {
                instance = prefabPool.despawned[0];
                prefabPool.despawned.RemoveAt(0);
                instance.SetParent(parent, false);
                Transform prefab = prefabPool.prefab;
                instance.localPosition = prefab.localPosition;
                instance.localRotation = prefab.localRotation;
                instance.localScale = prefab.localScale;
            }
            else
            {
                instance = Instantiate(prefabPool.prefab, parent);
                owners[instance] = prefabPool;
            }
            prefabPool.spawned.Add(instance);
            // PoolManager's SpawnPool broadcasts OnSpawned to an instance it hands out. This stub
            // sends no such message, so OnSpawned handlers on pooled objects are not called.
            instance.gameObject.SetActive(true);
            return instance;
        }

        /// <summary>Asks the pool's loader for the current resource kind (Resources or bundles) to add the prefab.</summary>
        void LoadPrefabPool(string prefabName)
        {
            bool fromBundles = ResourcesLoadManager.Instance != null && ResourcesLoadManager.Instance.curResType == ResourcesLoadManager.ResType.AssetBundle;
            foreach (AddItemBase loader in GetComponents<AddItemBase>())
            {
                if ((loader is AddResourcesItem) != fromBundles)
                {
                    loader.AddNewPrefabPool(prefabName);
                    return;
                }
            }
        }

        /// <summary>Deactivates a spawned instance for reuse; it stays where it is in the hierarchy.</summary>
        public void Despawn(Transform instance)
        {
            PrefabPool prefabPool;
            if (instance == null || !owners.TryGetValue(instance, out prefabPool))
            {
                Debug.LogWarning(name + " did not spawn " + (instance == null ? "null" : instance.name));
                return;
            }
            if (!prefabPool.spawned.Remove(instance))
            {
                return;
            }
            if (prefabPool.removed)
            {
                owners.Remove(instance);
                Destroy(instance.gameObject);
                return;
            }
            prefabPool.despawned.Add(instance);
            // PoolManager broadcasts OnDespawned to an instance it takes back. This stub only
            // deactivates the instance and sends no message.
            instance.gameObject.SetActive(false);
        }

        /// <summary>Drops a prefab's pool: its despawned instances are destroyed now, the spawned ones when despawned.</summary>
        public void RemovePrefabPoolAndResources(string prefabName)
        {
            PrefabPool prefabPool;
            if (!poolsByName.TryGetValue(prefabName, out prefabPool))
            {
                return;
            }
            poolsByName.Remove(prefabName);
            prefabsByName.Remove(prefabName);
            prefabPools.Remove(prefabPool);
            _perPrefabPoolOptions.Remove(prefabPool);
            prefabPool.removed = true;
            foreach (Transform instance in prefabPool.despawned)
            {
                owners.Remove(instance);
                if (instance != null)
                {
                    Destroy(instance.gameObject);
                }
            }
            prefabPool.despawned.Clear();
        }

        /// <summary>Destroys up to cullMaxPerPass despawned instances every cullDelay seconds while a pool holds more than cullAbove.</summary>
        void Update()
        {
            foreach (PrefabPool prefabPool in prefabPools.ToArray())
            {
                if (!prefabPool.cullDespawned)
                {
                    continue;
                }
                prefabPool.Prune(owners);
                int excess = Math.Min(prefabPool.TotalCount - prefabPool.cullAbove, prefabPool.despawned.Count);
                if (excess <= 0)
                {
                    prefabPool.nextCullTime = -1f;
                    continue;
                }
                if (prefabPool.nextCullTime < 0f)
                {
                    prefabPool.nextCullTime = Time.time + prefabPool.cullDelay;
                    continue;
                }
                if (Time.time < prefabPool.nextCullTime)
                {
                    continue;
                }
                for (int i = Math.Min(excess, prefabPool.cullMaxPerPass); i > 0; i--)
                {
                    Transform instance = prefabPool.despawned[0];
                    prefabPool.despawned.RemoveAt(0);
                    owners.Remove(instance);
                    Destroy(instance.gameObject);
                }
                prefabPool.nextCullTime = Time.time + prefabPool.cullDelay;
            }
        }
    }
}
