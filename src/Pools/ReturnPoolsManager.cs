using UnityEngine;

/// <summary>
/// Gives its object back to the pool it came from.
/// </summary>
public class ReturnPoolsManager : MonoBehaviour
{
    [SerializeField]
    private Enums.PoolID poolID;

    public void DoReturn()
    {
        Singleton<Pools.PoolsManager>.Instance.SetPools(poolID, transform);
    }
}
