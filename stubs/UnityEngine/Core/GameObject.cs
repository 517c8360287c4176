// Stand-in for Unity's UnityEngine.GameObject (engine not available here): components, active flag, tag, scene.
using System;
using System.Collections.Generic;
using UnityEngine.Host;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_Wired;
        internal SceneData m_Scene;
        private Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            // A new object gets a RectTransform here, where Unity gives it a plain Transform, so
            // code that checks for RectTransform finds one on any object made by this constructor.
            m_Transform = (Transform)Engine.AddComponent(this, typeof(RectTransform));
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is stored here; Unity throws when a tag that is not defined in the project's
        /// tag list is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_ActiveSelf;
        public Scene scene => new Scene(m_Scene);

        // Prefab assets are in no hierarchy, so they are never active in it.
        public bool activeInHierarchy
        {
            get
            {
                if (m_IsAsset || m_Destroyed)
                {
                    return false;
                }
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value) => Engine.SetActive(this, value);

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, false, list);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.activeInHierarchy && t.m_GameObject.GetComponent(typeof(T)) is T found)
                {
                    return found;
                }
            }
            return default;
        }

        // Depth-first, self first, active objects only.
        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Collect(child.m_GameObject, includeInactive, list);
            }
        }

        // Calls the named method (with the value, or without arguments) on every component that declares it.
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_Components.ToArray())
            {
                Engine.Send(c, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            int slash = name.IndexOf('/');
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (slash < 0 && go.name == name)
                {
                    return go;
                }
                if (slash >= 0 && go.m_Transform.m_Parent == null && go.name == name.Substring(0, slash))
                {
                    Transform found = go.m_Transform.Find(name.Substring(slash + 1));
                    if (found != null && found.m_GameObject.activeInHierarchy)
                    {
                        return found.m_GameObject;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
