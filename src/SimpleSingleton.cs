/*
 * The first Instance access searches the scene for the component and caches it. If none exists, it
 * returns null and searches again on the next access.
 */
using UnityEngine;

public class SimpleSingleton<T> : MonoBehaviour
    where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance{
        get { 
            if(_instance == null){
                _instance = FindObjectOfType<T>(); 
            }

            return _instance; 
        }
    }
}
