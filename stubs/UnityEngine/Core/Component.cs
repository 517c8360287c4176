// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour (engine not available here).
using System;
using UnityEngine.Host;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();

        internal override void SetName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        // Disabling stops Update and calls OnDisable; enabling calls OnEnable (and Start before the next Update).
        public bool enabled
        {
            get => m_Enabled;
            set => Engine.SetEnabled(this, value);
        }

        public bool isActiveAndEnabled => m_EnableCalled;
    }
}
