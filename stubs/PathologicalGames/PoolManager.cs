// Stands in for PoolManager (Path-o-logical Games): pools that reuse instances made with Object.Instantiate, parked with SetActive(false).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool Create(string poolName)
        {
            var owner = new GameObject(poolName + "Pool");
            SpawnPool pool = owner.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools.Add(poolName, pool);
            return pool;
        }

        public bool Destroy(string poolName)
        {
            SpawnPool pool;
            if (!pools.TryGetValue(poolName, out pool)) return false;
            pools.Remove(poolName);
            Object.Destroy(pool.gameObject);
            return true;
        }

        internal void Forget(SpawnPool pool)
        {
            SpawnPool known;
            if (pool.poolName != null && pools.TryGetValue(pool.poolName, out known) && ReferenceEquals(known, pool)) pools.Remove(pool.poolName);
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        public PrefabPool GetPrefabPool(Transform prefab)
        {
            return prefabPools.Find(p => p.prefab == prefab);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (GetPrefabPool(prefabPool.prefab) != null) return;
            prefabPool.spawnPool = this;
            prefabPools.Add(prefabPool);
            prefabPool.Preload();
        }

        public Transform Spawn(Transform prefab)
        {
            PrefabPool pool = GetPrefabPool(prefab);
            if (pool == null) CreatePrefabPool(pool = new PrefabPool(prefab));
            return pool.Spawn();
        }

        public void Despawn(Transform instance)
        {
            foreach (PrefabPool pool in prefabPools)
                if (pool.Despawn(instance)) return;
            Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
        }

        void OnDestroy() { PoolManager.Pools.Forget(this); }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        // Kept as set; this pool preloads at once, never culls and never limits.
        public bool preloadTime, cullDespawned, limitInstances;
        internal SpawnPool spawnPool;
        readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }

        internal void Preload()
        {
            while (spawned.Count + despawned.Count < preloadAmount)
            {
                Transform t = Make();
                t.gameObject.SetActive(false);
                despawned.Add(t);
            }
        }

        Transform Make()
        {
            var instance = Object.Instantiate(prefab.gameObject);
            instance.name = prefab.name + (spawned.Count + despawned.Count + 1).ToString("000");
            instance.transform.SetParent(spawnPool.transform);
            return instance.transform;
        }

        internal Transform Spawn()
        {
            Transform t;
            if (despawned.Count > 0) { t = despawned[despawned.Count - 1]; despawned.RemoveAt(despawned.Count - 1); }
            else t = Make();
            spawned.Add(t);
            t.gameObject.SetActive(true);
            return t;
        }

        internal bool Despawn(Transform instance)
        {
            if (!spawned.Remove(instance)) return false;
            despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(spawnPool.transform);
            return true;
        }
    }
}
