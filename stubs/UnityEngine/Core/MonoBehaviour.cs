// Stand-in for Unity's UnityEngine.MonoBehaviour (engine not available here): coroutines and Invoke by name.
using System.Collections;
using UnityEngine.Host;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, routine, null);

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, null, routine);

        // As in Unity, a name only stops coroutines started by name, and the game starts none that way.
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this, null, null, true);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);

        public static void print(object message) => Debug.Log(message);
    }
}
