// Stand-in for the Unity engine (UnityEngine): Resources.Load and prefabs. A prefab is
// Resources/<path>.json, its plainest form: a node has a name, components by class name, a tag,
// an active flag, a position, list sizes and children. What reflection can infer is filled in:
// each serialized field of an Object type left null gets the child named after it, or a blank
// placeholder child carrying that type; a List<> field gets the children of the child named after
// it, or as many blank entries as the node's list size.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Load(string) below differs from Unity: Unity returns null when nothing exists at the path,
    /// but here a path whose last part names a Component class still gives a blank prefab carrying
    /// that component.
    /// </summary>
    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Returns the prefab asset: built when instantiated. With no file, a prefab named after a
        /// component class gives a blank object carrying it.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(root, path + ".json");
            JsonData source;
            if (File.Exists(file))
            {
                source = JsonMapper.ToObject(File.ReadAllText(file));
            }
            else
            {
                string typeName = Path.GetFileName(path);
                if (Prefab.FindType(typeName) == null)
                {
                    return null;
                }
                source = JsonMapper.ToObject("{\"com\":[\"" + typeName + "\"]}");
            }
            if (!source.ContainsKey("name"))
            {
                source["name"] = Path.GetFileName(path);
            }
            return new GameObject(source["name"].ToString()) { m_Source = source, m_IsAsset = true };
        }

        /// <summary>
        /// Sprites are missing art: a blank placeholder with the name asked for.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite))
            {
                return new Sprite { name = Path.GetFileName(path) } as T;
            }
            // Only a .json file is read as a TextAsset here, and its name is the whole path passed
            // in; Unity also loads other text extensions and names the asset after its file alone.
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(root, path + ".json");
                return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file), name = path } as T : null;
            }
            return Load(path) as T;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    internal static class Prefab
    {
        private static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            if (!s_Types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                s_Types[name] = type;
            }
            return type;
        }

        internal static GameObject Build(JsonData node, Transform parent)
        {
            PlayerLoop.s_BuildDepth++;
            GameObject go = Node(node, parent);
            Fill(go);
            PlayerLoop.s_BuildDepth--;
            PlayerLoop.FlushAwake();
            return go;
        }

        private static GameObject Node(JsonData node, Transform parent)
        {
            GameObject go = new GameObject(node.ContainsKey("name") ? node["name"].ToString() : "GameObject") { m_Source = node };
            go.transform.SetParent(parent);
            if (node.ContainsKey("com"))
            {
                foreach (JsonData com in node["com"])
                {
                    go.AddComponent(FindType(com.ToString()));
                }
            }
            if (node.ContainsKey("tag"))
            {
                go.tag = node["tag"].ToString();
            }
            if (node.ContainsKey("active"))
            {
                go.SetActive((bool)node["active"]);
            }
            if (node.ContainsKey("pos"))
            {
                JsonData p = node["pos"];
                go.transform.localPosition = new Vector3(Convert.ToSingle(p[0].ToString()), Convert.ToSingle(p[1].ToString()), Convert.ToSingle(p[2].ToString()));
            }
            if (node.ContainsKey("children"))
            {
                foreach (JsonData child in node["children"])
                {
                    Node(child, go.transform);
                }
            }
            return go;
        }

        private static void Fill(GameObject go)
        {
            foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                        {
                            FillField(go, mb, f);
                        }
                    }
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Fill(go.transform.GetChild(i).gameObject);
            }
        }

        private static void FillField(GameObject go, MonoBehaviour mb, FieldInfo f)
        {
            Type type = f.FieldType;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (!(f.GetValue(mb) as Object))
                {
                    Transform child = Child(go.transform, f.Name);
                    f.SetValue(mb, Bind(child != null ? child.gameObject : Blank(go, f.Name), type));
                }
                return;
            }
            if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(List<>))
            {
                return;
            }
            IList list = (IList)f.GetValue(mb) ?? (IList)Activator.CreateInstance(type);
            f.SetValue(mb, list);
            Type element = type.GetGenericArguments()[0];
            Transform holder = Child(go.transform, f.Name);
            bool objects = typeof(Object).IsAssignableFrom(element);
            if (list.Count > 0)
            {
                return;
            }
            if (holder != null && objects)
            {
                foreach (Transform entry in holder.m_Children)
                {
                    list.Add(Bind(entry.gameObject, element));
                }
                return;
            }
            JsonData sizes = go.m_Source != null && go.m_Source.ContainsKey("lists") ? go.m_Source["lists"] : null;
            int count = sizes != null && sizes.ContainsKey(f.Name) ? (int)sizes[f.Name] : 0;
            for (int i = 0; i < count; i++)
            {
                list.Add(objects ? Bind(Blank(go, f.Name + i), element) : Activator.CreateInstance(element));
            }
        }

        private static GameObject Blank(GameObject parent, string name)
        {
            GameObject blank = new GameObject(name);
            blank.transform.SetParent(parent.transform);
            return blank;
        }

        /// <summary>
        /// The first descendant with that name, nearest first.
        /// </summary>
        private static Transform Child(Transform t, string name)
        {
            Queue<Transform> queue = new Queue<Transform>(t.m_Children);
            while (queue.Count > 0)
            {
                Transform c = queue.Dequeue();
                if (c.name == name)
                {
                    return c;
                }
                foreach (Transform grandChild in c.m_Children)
                {
                    queue.Enqueue(grandChild);
                }
            }
            return null;
        }

        private static object Bind(GameObject go, Type type)
        {
            if (type == typeof(GameObject))
            {
                return go;
            }
            if (type == typeof(Sprite))
            {
                return new Sprite { name = go.name };
            }
            Component c = go.GetComponent(type);
            if (c == null)
            {
                c = go.AddComponent(type);
                if (type == typeof(Button) && go.GetComponent<Image>() == null)
                {
                    go.AddComponent<Image>();
                }
            }
            return c;
        }
    }
}
