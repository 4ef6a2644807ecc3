using UnityEngine;

/// <summary>
/// One live instance per type T; a later duplicate destroys its own GameObject in Awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public bool Persistent;
    [HideInInspector]
    public static T Instance;
    protected int InstanceId;

    /// <summary>
    /// Only used when need to early access Singleton
    /// </summary>
    public static T InstanceAwake()
    {
        // Lets code reach the instance before its Awake has run by searching the scene.
        if (Instance == null)
            Instance = FindObjectOfType(typeof(T)) as T;
        return Instance;
    }

    protected virtual void Awake()
    {
        InstanceId = GetInstanceID();

        //  if no Instance exist create one and set this as the Instance
        if (ReferenceEquals(Instance, null))
        {
            Instance = this as T;
            if (Persistent)
                DontDestroyOnLoad(gameObject);
        }
        else
        {
            //  if Instance already exist and it is not this then destroy this.  
            //  This enforces our singleton pattern, meaning there can only ever be one Instance of a singleton.  
            if (!ReferenceEquals(Instance, this as T))
                Destroy(gameObject);
        }
    }

    protected virtual void OnDestroy()
    {
        // Persistent instances keep the static reference after destruction.
        if (!Persistent && ReferenceEquals(Instance, this as T))
            Instance = null;
    }
}
