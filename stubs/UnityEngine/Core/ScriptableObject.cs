// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here).
using System;
using UnityEngine.Host;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Send(so, "Awake", null);
            Engine.Send(so, "OnEnable", null);
            return so;
        }
    }
}
