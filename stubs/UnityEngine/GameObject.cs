// Stand-in for UnityEngine.GameObject (Unity 4 API): active flags, tag/layer, components, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps components in a list that starts with the Transform, registers scene objects (not
    /// assets) with Engine, and reads activity from the chain of parents, passing each change of
    /// the own flag on to Engine.RefreshLive.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal string m_Tag = "Untagged";
        internal int m_Layer;
        internal bool m_IsAsset;          // prefab / loaded asset: not part of the scene, no life cycle
        internal bool m_DontDestroyOnLoad;
        internal bool m_Live;             // active in a scene and its scripts have been told so (Awake/OnEnable)

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            Init(name, false);
        }

        internal GameObject(string name, bool asset)
        {
            Init(name, asset);
        }

        void Init(string name, bool asset)
        {
            m_Name = name ?? "";
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) Engine.RegisterGameObject(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        /// <summary>Unity 4's old flag: reads activeInHierarchy, writes SetActive.</summary>
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.RefreshLive(this);
        }

        public string tag
        {
            get { return m_Tag; }
            // Any tag string is accepted here, unlike Unity, which rejects a tag that is not
            // defined in the project.
            set { m_Tag = value ?? "Untagged"; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any number is stored here, unlike Unity, which only accepts layers 0 to 31.
            set { m_Layer = value; }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        /// <summary>Adds the component whose class has this name (searched in every loaded assembly).</summary>
        public Component AddComponent(string className)
        {
            Type t = TypeFinder.FindComponentType(className);
            if (t == null)
            {
                Debug.LogError("AddComponent: script '" + className + "' not found");
                return null;
            }
            return AddComponent(t);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> res = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) res.Add((T)(object)c);
            return res.ToArray();
        }

        /// <summary>First component of type T on this object or an active child (depth first), as Unity 4.</summary>
        public T GetComponentInChildren<T>()
        {
            return m_Transform.FindInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> res = new List<T>();
            m_Transform.CollectInChildren(res, includeInactive);
            return res.ToArray();
        }


        // shortcut properties of Unity 4
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        // ---- messages ----

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.Send(this, methodName, value, value != null);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----

        /// <summary>Active scene object by name, or by path "a/b" ("/a/b" starts at a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.m_Name == name && go.activeInHierarchy) return go;
                return null;
            }
            bool fromRoot = name[0] == '/';
            string path = fromRoot ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.m_Name != first) continue;
                if (fromRoot && go.m_Transform.m_Parent != null) continue;
                Transform t = rest == null ? go.m_Transform : go.m_Transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (GameObject go in Engine.SceneObjects())
                if (go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>A cube/sphere/... with its collider (art is not here, so no mesh).</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule: go.AddComponent<CapsuleCollider>(); break;
                case PrimitiveType.Plane:
                case PrimitiveType.Quad:
                    go.AddComponent<MeshCollider>(); break;
                // Cylinder lands here and gets a BoxCollider, unlike Unity, whose cylinder
                // primitive has a CapsuleCollider.
                default: go.AddComponent<BoxCollider>(); break;
            }
            return go;
        }
    }

    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
