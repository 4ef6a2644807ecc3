/*
 * Pre-fills one free queue per PoolID at Start with each pool's quantity of copies and hands them
 * out in first-in, first-out order. Objects come out inactive, and the caller must activate them.
 * SetPools takes objects back deactivated and parented under the manager.
 */
using System.Collections.Generic;
using UnityEngine;
using static Enums;

namespace Pools {
    /// <summary>
    /// Keeps inactive copies of each pool's prefab; GetPools makes another copy when none is free.
    /// </summary>
    public class PoolsManager : Singleton<PoolsManager> {
        [SerializeField]
        private ItemPools[] itemPools;

        private Dictionary<PoolID, Queue<GameObject>> freeObjects = new Dictionary<PoolID, Queue<GameObject>>();

        void Start() {
            for (int i = 0; i < itemPools.Length; i++) {
                for (int n = 0; n < itemPools[i].quantity; n++) {
                    // Routed through SetPools so every pre-made copy starts inactive and queued.
                    SetPools(itemPools[i].bulletIndex, Instantiate(itemPools[i].poolPrefab).transform);
                }
            }
        }

        /// <summary>
        /// Hands out an inactive object, or null for an ID that has no pool.
        /// </summary>
        public GameObject GetPools(PoolID id) {
            // Before Start has filled the queues, every call makes a new copy; handed-out objects
            // are not tracked until SetPools takes them back.
            if (freeObjects.ContainsKey(id) && freeObjects[id].Count > 0) {
                return freeObjects[id].Dequeue();
            }
            for (int i = 0; i < itemPools.Length; i++) {
                // If two entries share an ID, the first one's prefab is used.
                if (itemPools[i].bulletIndex == id) {
                    GameObject created = Instantiate(itemPools[i].poolPrefab);
                    created.SetActive(false);
                    created.transform.SetParent(transform);
                    return created;
                }
            }
            return null;
        }

        public void SetPools(PoolID id, Transform item) {
            item.gameObject.SetActive(false);
            item.SetParent(transform);
            if (!freeObjects.ContainsKey(id)) {
                freeObjects[id] = new Queue<GameObject>();
            }
            // Stops a double return from queueing one object twice, which would hand it to two
            // callers; the check is linear in the queue length.
            if (!freeObjects[id].Contains(item.gameObject)) {
                freeObjects[id].Enqueue(item.gameObject);
            }
        }
    }
}
