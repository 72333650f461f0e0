// Stand-in for UnityEngine.Object (Unity 4 API): base of every engine object; destroyed objects compare equal to null and are false as bool.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;

        internal int m_InstanceID;
        internal bool m_Destroyed;
        internal string m_Name = "";

        public Object()
        {
            // IDs here count up from 1 in creation order, unlike Unity, which gives objects
            // created at run time negative instance IDs.
            m_InstanceID = ++s_NextInstanceID;
        }

        internal void AssignNewInstanceID()
        {
            m_InstanceID = ++s_NextInstanceID;
            m_Destroyed = false;
        }

        public string name
        {
            get { return GetNameInternal(); }
            set { SetNameInternal(value); }
        }

        internal virtual string GetNameInternal() { return m_Name; }
        internal virtual void SetNameInternal(string value) { m_Name = value ?? ""; }

        public int GetInstanceID() { return m_InstanceID; }

        public override int GetHashCode() { return m_InstanceID; }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, other as Object);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        static bool IsNullOrDestroyed(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lnull = IsNullOrDestroyed(lhs);
            bool rnull = IsNullOrDestroyed(rhs);
            if (lnull && rnull) return true;
            if (lnull || rnull) return false;
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return !IsNullOrDestroyed(exists); }

        // ---- cloning, destroying, finding ----

        public static Object Instantiate(Object original)
        {
            return ObjectCloner.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCloner.Instantiate(original, position, rotation);
        }

        /// <summary>Destroys the object at the end of the current frame (or after t seconds of game time).</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNullOrDestroyed(obj)) return;
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNullOrDestroyed(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNullOrDestroyed(target)) return;
            GameObject go = target as GameObject;
            Component c = target as Component;
            if (go == null && c != null) go = c.gameObject;
            if (go == null) return;
            // Unity keeps the whole root hierarchy of the object
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.m_DontDestroyOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>Live objects of the scene (active GameObjects and their components), never assets.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] res = new T[all.Length];
            for (int i = 0; i < all.Length; i++) res[i] = (T)all[i];
            return res;
        }
    }
}
