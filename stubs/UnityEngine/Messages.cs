// Stand-in for Unity's script messaging (internal part of the UnityEngine stand-in): finds script methods by name (private too) and calls them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        /// <summary>Methods of this name with at most one parameter, most derived class first.</summary>
        internal static MethodInfo[] Candidates(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_Cache[type] = byName;
            }
            MethodInfo[] res;
            if (byName.TryGetValue(name, out res)) return res;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    if (m.GetParameters().Length > 1) continue;
                    list.Add(m);
                }
            }
            res = list.ToArray();
            byName[name] = res;
            return res;
        }

        /// <summary>A method without parameters (life-cycle callbacks), or null.</summary>
        internal static MethodInfo FindNoArg(Type type, string name)
        {
            foreach (MethodInfo m in Candidates(type, name))
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
        {
            MethodInfo[] c = Candidates(type, name);
            foreach (MethodInfo m in c)
                if (m.GetParameters().Length == (hasArg ? 1 : 0)) return m;
            return c.Length > 0 ? c[0] : null;
        }

        static MethodInfo PickFor(Type type, string name, object value, bool hasArg)
        {
            MethodInfo[] c = Candidates(type, name);
            if (c.Length == 0) return null;
            if (hasArg)
            {
                foreach (MethodInfo m in c)
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
                }
            }
            foreach (MethodInfo m in c)
                if (m.GetParameters().Length == 0) return m;
            foreach (MethodInfo m in c)
            {
                ParameterInfo[] p = m.GetParameters();
                if (!hasArg || value == null) return m;
            }
            return null;
        }

        /// <summary>Calls the named method on every script of the object; true if any script has it.</summary>
        internal static bool Send(GameObject go, string methodName, object value, bool hasArg)
        {
            // Unlike Unity, which sends no message to a GameObject that is inactive, this stub
            // only skips destroyed objects and destroyed scripts, so an inactive object's scripts
            // still receive the message.
            if (go == null || go.m_Destroyed) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = PickFor(mb.GetType(), methodName, value, hasArg);
                if (m == null) continue;
                received = true;
                Call(mb, m, value);
            }
            return received;
        }

        /// <summary>Calls a script method, logging (not throwing) what the script throws; returns its result.</summary>
        internal static object Call(MonoBehaviour mb, MethodInfo m, object value)
        {
            ParameterInfo[] p = m.GetParameters();
            object[] args = null;
            if (p.Length == 1)
            {
                object v = value;
                if (v == null && p[0].ParameterType.IsValueType) v = Activator.CreateInstance(p[0].ParameterType);
                args = new object[] { v };
            }
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.LogScriptException(e.InnerException ?? e, mb, m.Name);
            }
            catch (ArgumentException e)
            {
                Engine.LogScriptException(e, mb, m.Name);
            }
            return null;
        }

        /// <summary>Calls a life-cycle method if the script has one; returns its result.</summary>
        internal static object CallNoArg(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindNoArg(mb.GetType(), name);
            if (m == null) return null;
            return Call(mb, m, null);
        }
    }

    internal static class TypeFinder
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly HashSet<Assembly> s_Scanned = new HashSet<Assembly>();

        /// <summary>A Component class of this simple (or full) name in any loaded assembly.</summary>
        internal static Type FindComponentType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            ScanNewAssemblies();
            Type found;
            return s_Types.TryGetValue(name, out found) ? found : null;
        }

        static void ScanNewAssemblies()
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!s_Scanned.Add(asm) || asm.IsDynamic) continue;
                string an = asm.GetName().Name;
                if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard") continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.IsAbstract || t.IsGenericTypeDefinition) continue;
                    if (!typeof(Component).IsAssignableFrom(t)) continue;
                    if (!s_Types.ContainsKey(t.Name)) s_Types[t.Name] = t;
                    if (t.FullName != null && !s_Types.ContainsKey(t.FullName)) s_Types[t.FullName] = t;
                }
            }
        }
    }
}
