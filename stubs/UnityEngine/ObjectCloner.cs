// Stand-in for Unity's Instantiate (internal part of the UnityEngine stand-in): deep clone of a GameObject hierarchy with references inside it remapped to the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Builds the copied hierarchy as unregistered asset objects first, recording each source
    /// object and its copy in a map keyed by reference. Component state is copied only after the
    /// whole tree exists, so references that point inside the tree are redirected to the clone.
    /// Behaviours are new instances that receive only their serialized fields, as in Unity. Other
    /// components are field-by-field copies whose references are remapped before OnCloned runs.
    /// Only then is the whole tree registered and brought to life at once.
    /// </summary>
    internal static class ObjectCloner
    {
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo == null) return CloneAsset(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, null, map, pairs);
            root.m_Name = srcGo.m_Name + "(Clone)";

            foreach (KeyValuePair<Component, Component> p in pairs) CopyState(p.Key, p.Value, map);

            // the clone joins the scene: registered first, then woken up as a whole
            List<GameObject> all = new List<GameObject>();
            foreach (Transform t in root.m_Transform.GetComponentsInChildren<Transform>(true)) all.Add(t.gameObject);
            foreach (GameObject go in all)
            {
                go.m_IsAsset = false;
                Engine.RegisterClone(go);
                foreach (Component c in go.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) Engine.RegisterClonedBehaviour(mb);
                }
            }
            if (position.HasValue) root.m_Transform.position = position.Value;
            if (rotation.HasValue) root.m_Transform.rotation = rotation.Value;
            Engine.RefreshLive(root);

            if (srcComp != null)
            {
                Object mapped;
                return map.TryGetValue(srcComp, out mapped) ? mapped : null;
            }
            return root;
        }

        static Object CloneAsset(Object original)
        {
            Material mat = original as Material;
            if (mat != null) return mat.CloneMaterial();
            Object copy = (Object)s_MemberwiseClone.Invoke(original, null);
            copy.AssignNewInstanceID();
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.m_Name, true);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Tag = src.m_Tag;
            go.m_Layer = src.m_Layer;
            map[src] = go;
            Transform st = src.m_Transform, t = go.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component cc;
                if (c is MonoBehaviour)
                {
                    cc = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                else
                {
                    cc = (Component)s_MemberwiseClone.Invoke(c, null);
                    cc.AssignNewInstanceID();
                }
                cc.m_GameObject = go;
                go.m_Components.Add(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.m_Children)
                if (!child.m_Destroyed) CloneTree(child.m_GameObject, t, map, pairs);
            return go;
        }

        static void CopyState(Component src, Component dst, Dictionary<Object, Object> map)
        {
            MonoBehaviour smb = src as MonoBehaviour;
            if (smb != null)
            {
                MonoBehaviour dmb = (MonoBehaviour)dst;
                dmb.m_Enabled = smb.m_Enabled;
                bool stubType = src.GetType().Assembly == typeof(Object).Assembly;
                HashSet<FieldInfo> serialized = new HashSet<FieldInfo>(Resources.SerializedFields(src.GetType()));
                foreach (FieldInfo f in serialized)
                {
                    object v = CopyValue(f.GetValue(src), map, 0);
                    if (!ReferenceEquals(v, Skip)) f.SetValue(dst, v);
                }
                if (stubType)
                {
                    // stand-ins of libraries keep plain state in private fields: copy the plain values too
                    foreach (FieldInfo f in AllFields(src.GetType()))
                    {
                        if (serialized.Contains(f) || f.IsInitOnly || f.IsLiteral) continue;
                        if (f.FieldType.IsValueType || f.FieldType == typeof(string)) f.SetValue(dst, f.GetValue(src));
                    }
                }
                return;
            }
            // engine components were copied field by field: remap their references, then let them copy deeper state
            foreach (FieldInfo f in AllFields(dst.GetType()))
            {
                if (f.IsInitOnly || f.IsLiteral || f.Name == "m_GameObject") continue;
                if (!typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                Object v = f.GetValue(dst) as Object;
                Object mapped;
                if ((object)v != null && map.TryGetValue(v, out mapped)) f.SetValue(dst, mapped);
            }
            dst.OnCloned();
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance))
                    yield return f;
        }

        /// <summary>Copies a serialized value as Unity does: references into the clone remapped, arrays/lists/[Serializable] classes copied.</summary>
        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object uo = value as Object;
            if ((object)uo != null)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return value;
            if (depth > 7) return Skip;
            Array arr = value as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object v = CopyValue(arr.GetValue(i), map, depth + 1);
                    if (!ReferenceEquals(v, Skip)) copy.SetValue(v, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object o in src)
                {
                    object v = CopyValue(o, map, depth + 1);
                    copy.Add(ReferenceEquals(v, Skip) ? null : v);
                }
                return copy;
            }
            if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(value is IEnumerable))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(AllInstance))
                    {
                        if (f.IsLiteral) continue;
                        object v = f.IsNotSerialized ? Skip : CopyValue(f.GetValue(value), map, depth + 1);
                        f.SetValue(copy, ReferenceEquals(v, Skip) ? f.GetValue(value) : v);
                    }
                return copy;
            }
            // not serialized by Unity: the clone keeps what its own field initializer made
            return Skip;
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(Object obj) { return RuntimeHelpers.GetHashCode(obj); }
        }
    }
}
