// Stand-in for PoolManager (PathologicalGames): named spawn pools that instantiate the prefabs they
// are given and keep despawned instances for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<Transform> prefabs = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        /// <summary>Reuses a despawned instance of the prefab, or instantiates one under the pool.</summary>
        public Transform Spawn(string prefabName)
        {
            Transform instance = despawned.Find(t => t.name == prefabName);
            if (instance != null)
            {
                despawned.Remove(instance);
            }
            else
            {
                instance = Instantiate(prefabs.Find(p => p.name == prefabName));
                instance.name = prefabName;
                instance.parent = transform;
            }
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            despawned.Add(instance);
        }
    }
}
