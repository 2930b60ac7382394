// What a scene file does, written in code: objects and components, serialized fields, prefabs, blank art and the data lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Kit
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // every object the builders made, by name, inactive ones too ("call GameObject#name SetActive true")
        static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
        static GameObject persistentPrefabs, scenePrefabs;

        public static GameObject Named(string name) => named.TryGetValue(name, out GameObject go) && go ? go : null;

        internal static void Clear()
        {
            named.Clear();
            persistentPrefabs = scenePrefabs = null;
        }

        // A new object, inactive when it is a root so that its scripts wake only once it is wired (Activate).
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent == null) go.SetActive(false);
            else
            {
                if (parent is RectTransform) go.AddComponent<RectTransform>();
                go.transform.SetParent(parent, false);
                if (!active) go.SetActive(false);
            }
            named[name] = go;
            return go;
        }

        // A UI object: a RectTransform and the given components.
        public static GameObject UI(string name, Transform parent, params Type[] components)
        {
            GameObject go = Obj(name, parent);
            if (!(go.transform is RectTransform)) go.AddComponent<RectTransform>();
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

        public static void Activate(GameObject root, bool persistent = false)
        {
            if (persistent) Object.DontDestroyOnLoad(root);
            root.SetActive(true);
        }

        // Prefabs live under an inactive root, so they never wake; Instantiate gives active copies.
        public static GameObject Prefab(string name, bool persistent = false)
        {
            GameObject holder = persistent ? persistentPrefabs : scenePrefabs;
            if (!holder)
            {
                holder = new GameObject(persistent ? "Prefabs" : "Scene Prefabs");
                holder.SetActive(false);
                holder.AddComponent<RectTransform>();
                if (persistent) Object.DontDestroyOnLoad(holder);
                if (persistent) persistentPrefabs = holder;
                else scenePrefabs = holder;
            }
            return Obj(name, holder.transform);
        }

        // Sets a serialized field, private or not, as the inspector does.
        public static void Set(object target, string field, object value)
        {
            FieldInfo f = Field(target.GetType(), field) ?? throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, value);
        }

        public static object Get(object target, string field) => Field(target.GetType(), field)?.GetValue(target);

        static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Fields);
                if (f != null) return f;
            }
            return null;
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false);

        static bool IsEngineType(Type t) => typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly && !t.IsAbstract;

        // The art and layout the code only needs to exist: every null engine-typed serialized field of the component gets
        // a blank object (a child object, a component on a child, a blank asset). Prefab fields ("...Src") and the named
        // fields stay as they are. Call it after wiring the real references, before the object wakes.
        public static void Blanks(Component c, params string[] keep)
        {
            bool ui = c.transform is RectTransform;
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f) || !IsEngineType(f.FieldType) || Array.IndexOf(keep, f.Name) >= 0) continue;
                    if (f.Name.EndsWith("Src") || f.Name.EndsWith("src")) continue;
                    if (f.GetValue(c) is Object o && o) continue;
                    f.SetValue(c, Blank(f.FieldType, f.Name, c.transform, ui));
                }
        }

        public static Object Blank(Type type, string name, Transform parent, bool ui)
        {
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            GameObject go = Obj(name, parent);
            if (ui && !(go.transform is RectTransform)) go.AddComponent<RectTransform>();
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return type == typeof(RectTransform) ? Add<RectTransform>(go) : go.transform;
            return go.AddComponent(type);
        }

        public static T Blank<T>(string name) where T : Object => (T)Blank(typeof(T), name, null, false);

        public static T[] Blanks<T>(string name, int count) where T : Object
        {
            var list = new T[count];
            for (int i = 0; i < count; i++) list[i] = Blank<T>(name + "_" + i);
            return list;
        }

        // src/Assets/Data/<file>: each top-level key is a serialized list of the component, read with JsonUtility.
        public static void LoadData(object target, string file)
        {
            JsonObject root = JsonNode.Parse(ReadData(file)).AsObject();
            foreach (KeyValuePair<string, JsonNode> kv in root)
            {
                FieldInfo f = Field(target.GetType(), kv.Key) ?? throw new MissingFieldException(target.GetType().Name, kv.Key);
                Type box = typeof(Box<>).MakeGenericType(f.FieldType);
                object read = JsonUtility.FromJson("{\"items\":" + kv.Value.ToJsonString() + "}", box);
                f.SetValue(target, box.GetField("items").GetValue(read));
            }
        }

        static string ReadData(string file)
        {
            using Stream s = typeof(Kit).Assembly.GetManifestResourceStream("Data/" + file)
                ?? throw new FileNotFoundException("no game data " + file);
            using var reader = new StreamReader(s);
            return reader.ReadToEnd();
        }

        [Serializable]
        class Box<T>
        {
            public T items;
        }
    }
}
