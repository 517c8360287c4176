// Stand-in for the PlayFab SDK's PlayFab.Internal.SingletonMonoBehaviour<T> (SDK not available here).
using UnityEngine;

namespace PlayFab.Internal
{
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        private static T _instance;

        // The first one lives across scene loads; a later duplicate destroys itself.
        public virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            _instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
