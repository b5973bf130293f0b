// Stand-in of the PoolManager plug-in (PathologicalGames): SpawnPool, reuses despawned instances of a prefab.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        private readonly Dictionary<Transform, List<Transform>> _instances = new Dictionary<Transform, List<Transform>>();

        /// <summary>Reactivates a despawned instance of prefab, or makes a new one under the pool.</summary>
        public Transform Spawn(Transform prefab)
        {
            List<Transform> list;
            if (!_instances.TryGetValue(prefab, out list))
            {
                list = new List<Transform>();
                _instances[prefab] = list;
            }
            list.RemoveAll(t => t == null);
            foreach (Transform instance in list)
            {
                if (!instance.gameObject.activeSelf)
                {
                    instance.gameObject.SetActive(true);
                    return instance;
                }
            }
            Transform created = Instantiate(prefab);
            created.SetParent(transform);
            list.Add(created);
            return created;
        }

        /// <summary>Deactivates the instance until Spawn reuses it.</summary>
        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
        }
    }
}
