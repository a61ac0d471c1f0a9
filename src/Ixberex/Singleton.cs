using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Ixberex
{
    public interface ISingleton
    {
        void OnSingletonInit();
    }

    /// <summary>
    /// Created on first use of S, then OnSingletonInit is called.
    /// </summary>
    public abstract class TSingleton<T> : ISingleton where T : TSingleton<T>, new()
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new T();
                    s_Instance.OnSingletonInit();
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }

    /// <summary>
    /// The scene object at this path of names is created to hold the singleton.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TMonoSingletonAttribute : Attribute
    {
        public string path;

        public TMonoSingletonAttribute(string path)
        {
            this.path = path;
        }
    }

    /// <summary>
    /// S is the live instance, else one created through MonoSingleton.CreateMonoSingleton.
    /// </summary>
    public abstract class TMonoSingleton<T> : MonoBehaviour, ISingleton where T : TMonoSingleton<T>
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (!s_Instance)
                {
                    s_Instance = MonoSingleton.CreateMonoSingleton<T>();
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }

        protected virtual void Awake()
        {
            if (!s_Instance)
            {
                s_Instance = (T)this;
            }
        }
    }

    public static class MonoSingleton
    {
        /// <summary>
        /// Takes the live object if there is one; else builds it at its attribute's path, or from
        /// the prefab named after the class (a blank object where there is none).
        /// </summary>
        public static T CreateMonoSingleton<T>() where T : Component, ISingleton
        {
            T instance = Object.FindObjectOfType<T>();
            if (!instance)
            {
                TMonoSingletonAttribute attribute = typeof(T).GetCustomAttribute<TMonoSingletonAttribute>();
                GameObject go = attribute != null ? CreatePath(attribute.path) : Object.Instantiate(Resources.Load(typeof(T).Name) as GameObject);
                instance = go.GetComponent<T>() ?? go.AddComponent<T>();
            }
            instance.OnSingletonInit();
            return instance;
        }

        private static GameObject CreatePath(string path)
        {
            GameObject parent = null;
            string current = "";
            foreach (string part in path.Split('/'))
            {
                current = current.Length == 0 ? part : current + "/" + part;
                GameObject go = GameObject.Find(current);
                if (go == null)
                {
                    go = new GameObject(part);
                    go.transform.SetParent(parent != null ? parent.transform : null);
                }
                parent = go;
            }
            return parent;
        }
    }
}
