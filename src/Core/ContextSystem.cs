/*
 * Static registry that holds one MonoBehaviour per type. Register replaces any earlier entry for
 * the same type, Get returns null when nothing is registered, and Deregister removes the entry
 * only if it exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    public static class ContextSystem
    {
        private static Dictionary<Type, MonoBehaviour> Context = new Dictionary<Type, MonoBehaviour>();

        /// <summary>
        /// The key is the generic T, not the object's runtime type. Register&lt;Base&gt;(derived)
        /// is found by Get&lt;Base&gt;() but not by Get&lt;Derived&gt;().
        /// </summary>
        public static void Register<T>(T monoObject) where T : MonoBehaviour
        {
            if (Context.ContainsKey(typeof(T)))
            {
                Context[typeof(T)] = monoObject;
                return;
            }

            Context.Add(typeof(T), monoObject);
        }

        public static T Get<T>() where T : MonoBehaviour
        {
            if (Context.ContainsKey(typeof(T)))
            {
                return Context[typeof(T)] as T;
            }

            return null;
        }

        public static void Deregister<T>() where T : MonoBehaviour
        {
            if (Context.ContainsKey(typeof(T)))
            {
                Context.Remove(typeof(T));
            }
        }
    }
}
