/*
 * Subscribes OppenLib to the accept button while enabled and unsubscribes on disable, so
 * re-enabling never stacks handlers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Library
{
    public class OppenLibrary : MonoBehaviour
    {
        [SerializeField] Button acceptBnt;
        private void OnEnable()
        {
            acceptBnt.onClick.AddListener(OppenLib);
        }
        private void OnDisable()
        {
            acceptBnt.onClick.RemoveListener(OppenLib);
        }
        public void OppenLib()
        {
        }
    }
}
