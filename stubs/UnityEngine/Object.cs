// Stand-in for the Unity engine (UnityEngine): objects, components and the scene tree, with only
// the members the game's scripts call. Every node carries a RectTransform, so UI and scene nodes
// are alike.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }
        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return a ? ReferenceEquals(a, b) : !b;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other && this == other; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T FindObjectOfType<T>() where T : Object
        {
            return PlayerLoop.s_Components.OfType<T>().FirstOrDefault(c => c && ((c as Component).gameObject.activeInHierarchy));
        }

        /// <summary>
        /// Destruction happens at once in this stub, detaching and disabling immediately; Unity
        /// defers it to the end of the current frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject go)
            {
                go.transform.SetParent(null);
                foreach (Component c in go.GetComponentsInChildren<Component>(true))
                {
                    PlayerLoop.Remove(c);
                }
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.m_Destroyed = true;
                }
            }
            else if (o is Component c)
            {
                c.gameObject.m_Components.Remove(c);
                PlayerLoop.Remove(c);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is Component c)
            {
                return Instantiate(c.gameObject).GetComponent(original.GetType()) as T;
            }
            return Instantiate(original as GameObject) as T;
        }

        /// <summary>
        /// A node built from a prefab is built again from its source; any other gets a blank copy
        /// with the same name and component types.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            if (original.m_Source != null)
            {
                return Prefab.Build(original.m_Source, null);
            }
            // Unity names the clone with a "(Clone)" suffix and copies field values, children and
            // active state; here the copy keeps the name, starts active and has no children.
            GameObject copy = new GameObject(original.name);
            foreach (Component c in original.m_Components.Skip(1))
            {
                copy.AddComponent(c.GetType());
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal LitJson.JsonData m_Source;
        internal bool m_IsAsset;
        private bool m_Active = true;

        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent<RectTransform>();
        }

        /// <summary>
        /// Finds a live object by name, or by a path from a root such as "[Game]/GameMgr".
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (Transform t in PlayerLoop.s_Components.OfType<Transform>())
            {
                // Only root names are matched, and the found child's own activity is not checked;
                // Unity's Find without a slash searches every active object at any depth.
                if (t.parent == null && t.name == parts[0] && t.gameObject.activeSelf)
                {
                    Transform found = parts.Length > 1 ? t.Find(parts[1]) : t;
                    if (found != null)
                    {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub; Unity also calls OnEnable or OnDisable and, on
            // first activation, Awake.
            m_Active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_IsAsset)
            {
                PlayerLoop.Add(c);
            }
            return c;
        }

        public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return m_Components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(transform, list, includeInactive);
            return list.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeSelf)
            {
                return;
            }
            list.AddRange(t.gameObject.m_Components.OfType<T>());
            foreach (Transform child in t.m_Children)
            {
                Collect(child, list, includeInactive);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_Parent; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        /// <summary>
        /// A root gives 0 here; Unity returns its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }

        /// <summary>
        /// World position: the parent's position plus the local one (no rotation or scale).
        /// </summary>
        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        /// <summary>
        /// Keeps the world position, as Unity's SetParent does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = newParent;
            if (newParent != null)
            {
                newParent.m_Children.Add(this);
            }
            position = world;
        }

        /// <summary>
        /// Finds a descendant by a path of names such as "a/b".
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public float width;
        public float height;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) width = size; else height = size;
        }
    }
}
