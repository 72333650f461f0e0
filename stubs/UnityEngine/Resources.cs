// Stand-in for UnityEngine.Resources (Unity 4 API): text assets from Resources/ beside the assembly; art loads as blank named placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        // paths of assets that the build does not hold (EngineHost.LeaveOutAsset)
        internal static readonly HashSet<string> s_LeftOut = new HashSet<string>();
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// A text asset is read from Resources/&lt;path&gt;(.txt/.json/.bytes) beside the assembly (null when missing).
        /// Any other asset is a blank placeholder named after the path's last part, cached per path and type:
        /// a GameObject prefab (carrying the script whose class has that name, with its object fields filled by
        /// blank children), an AudioClip, a Material, a Texture2D, ...
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null || s_LeftOut.Contains(path)) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                Object text = Cached(path, typeof(TextAsset));
                if (text == null)
                {
                    text = LoadText(path);
                    if (text != null) s_Cache[Key(path, typeof(TextAsset))] = text;
                }
                if (text != null || type == typeof(TextAsset)) return text;
                type = GuessType(path, LastPart(path));
            }
            Object result = Cached(path, type);
            if (result != null) return result;
            result = MakePlaceholder(path, type);
            if (result != null) s_Cache[Key(path, type)] = result;
            return result;
        }

        static string Key(string path, Type type) { return path + "|" + type.FullName; }

        static Object Cached(string path, Type type)
        {
            Object o;
            return s_Cache.TryGetValue(Key(path, type), out o) && !o.m_Destroyed ? o : null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.m_Progress = 1f;
            op.m_IsDone = true;
            return op;
        }

        internal static string ResourcesRoot
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        static TextAsset LoadText(string path)
        {
            string basePath = Path.Combine(ResourcesRoot, path.Replace('\\', '/'));
            foreach (string ext in s_TextExtensions)
            {
                string f = basePath + ext;
                if (File.Exists(f))
                {
                    TextAsset t = new TextAsset();
                    t.m_Bytes = File.ReadAllBytes(f);
                    t.name = LastPart(path);
                    return t;
                }
            }
            return null;
        }

        static string LastPart(string path)
        {
            string p = path.Replace('\\', '/').TrimEnd('/');
            int i = p.LastIndexOf('/');
            return i >= 0 ? p.Substring(i + 1) : p;
        }

        static Object MakePlaceholder(string path, Type type)
        {
            string name = LastPart(path);

            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = type == typeof(GameObject) ? null : Cached(path, typeof(GameObject)) as GameObject;
                if (prefab == null)
                {
                    prefab = MakePrefab(name);
                    s_Cache[Key(path, typeof(GameObject))] = prefab;
                }
                if (type == typeof(GameObject)) return prefab;
                Component c = prefab.GetComponent(type) ?? Engine.AddComponent(prefab, type);
                return c;
            }
            if (type == typeof(Material)) { Material m = new Material(); m.name = name; return m; }
            if (type == typeof(Texture) || type == typeof(Texture2D)) { Texture2D t = new Texture2D(); t.name = name; return t; }
            if (type == typeof(Shader)) return Shader.Find(name);
            if (type.IsAbstract) return null;
            try
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        /// <summary>Untyped loads: the folder or name tells the asset type (audio folder, *_mat), else a prefab.</summary>
        static Type GuessType(string path, string name)
        {
            string p = path.ToLowerInvariant();
            string n = name.ToLowerInvariant();
            if (p.Contains("/audios/") || p.Contains("/audio/") || p.Contains("/sounds/")) return typeof(AudioClip);
            if (n.EndsWith("_mat") || n.EndsWith("material") || p.Contains("/materials/")) return typeof(Material);
            if (p.Contains("/textures/")) return typeof(Texture2D);
            return typeof(GameObject);
        }

        // ---- blank prefabs ----

        /// <summary>A prefab asset named after the path; if a script class has that name, the prefab carries it.</summary>
        internal static GameObject MakePrefab(string name)
        {
            GameObject prefab = new GameObject(name, true);
            Type script = TypeFinder.FindComponentType(name);
            if (script != null && typeof(MonoBehaviour).IsAssignableFrom(script))
            {
                Component c = Engine.AddComponent(prefab, script);
                if (c != null) FillInspectorFields(c, 0);
            }
            return prefab;
        }

        const int MaxFillDepth = 2;

        /// <summary>
        /// Inspector-set object fields (public or [SerializeField]; GameObject, Transform or a component type) that are
        /// still null get a blank child object named after the field (carrying that component). Arrays and lists are empty, strings "".
        /// Scripts of the game itself have their own fields filled the same way, a few levels deep.
        /// </summary>
        internal static void FillInspectorFields(Component owner, int depth)
        {
            foreach (FieldInfo f in SerializedFields(owner.GetType()))
            {
                Type ft = f.FieldType;
                if (f.GetValue(owner) == null)
                {
                    // Unity's serialization never leaves an array, a list or a string null.
                    if (ft.IsArray) { f.SetValue(owner, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                    if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(owner, Activator.CreateInstance(ft)); continue; }
                    if (ft == typeof(string)) { f.SetValue(owner, ""); continue; }
                }
                bool isGo = ft == typeof(GameObject);
                bool isComp = typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract;
                if (!isGo && !isComp) continue;
                if (f.GetValue(owner) != null) continue;
                if (f.GetCustomAttributes(typeof(HideInInspector), true).Length > 0) continue;
                GameObject child = new GameObject(f.Name, true);
                child.m_Transform.SetParentInternal(owner.transform, false);
                if (isGo) { f.SetValue(owner, child); continue; }
                if (ft == typeof(Transform)) { f.SetValue(owner, child.m_Transform); continue; }
                Component c = Engine.AddComponent(child, ft);
                f.SetValue(owner, c);
                if (c != null && depth + 1 < MaxFillDepth && ft.Assembly != typeof(Object).Assembly)
                    FillInspectorFields(c, depth + 1);
            }
        }

        /// <summary>Fields Unity would serialize: public or [SerializeField], not static/const/readonly/[NonSerialized].</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> res = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
                    if (f.Name.Contains("<")) continue; // compiler-generated
                    res.Add(f);
                }
            }
            return res;
        }

        /// <summary>A new engine: the old one's assets are gone, so scripts' statics that still hold them see null.</summary>
        internal static void Reset()
        {
            foreach (Object o in s_Cache.Values)
            {
                GameObject asset = o as GameObject;
                if (asset == null) { o.m_Destroyed = true; continue; }
                foreach (GameObject go in Engine.Subtree(asset))
                {
                    go.m_Destroyed = true;
                    foreach (Component c in go.m_Components) c.m_Destroyed = true;
                }
            }
            s_Cache.Clear();
            s_LeftOut.Clear();
        }
    }
}
