/*
 * Gives one shared instance per type. Instance returns the cached component; failing that, it
 * finds one in the scene; failing that, it creates a new object carrying the component and keeps
 * it across scene loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
               
                _instance = FindObjectOfType<T>();

                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).ToString()).AddComponent<T>();
                   
                    // DONT DESTROY ON LOAD
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            
            return _instance;
        }
    }
    /// <summary>
    /// Reads the field without searching or creating, so it stays false until something sets the
    /// instance.
    /// </summary>
    public static bool IsActive
    {
        get
        {
            return _instance != null;
        }
    }
    /// <summary>
    /// The first copy to wake becomes the shared instance and survives scene loads. Any later copy
    /// destroys its own game object, so only one remains.
    /// </summary>
    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;

            // DONT DESTROY ON LOAD
            DontDestroyOnLoad(this.gameObject);
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    protected virtual void OnAwake()
    {

    }
}
