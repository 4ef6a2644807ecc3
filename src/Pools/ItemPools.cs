/*
 * Settings record pairing a pool identifier with a prefab and an instance count, edited in Unity's
 * Inspector.
 */
using static Enums;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Pools {
    /// <summary>
    /// Required for Unity to save and show these fields when the struct is used inside components.
    /// </summary>
    [System.Serializable]
    public struct ItemPools {
        [Tooltip("The index of item")]
        public PoolID bulletIndex;

        [Tooltip("The prefab of gameobject")]
        public GameObject poolPrefab;

        [Tooltip("The number of gameobject will be created at the start of game.")]
        public int quantity;
    }
}
