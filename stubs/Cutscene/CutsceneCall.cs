// Stand-in helper of the Cutscene editor framework: calls an event's or action's method by name, as the timeline does.
using System;
using System.Reflection;
using UnityEngine;

internal static class CutsceneCall
{
    internal static void Invoke(Component target, string method, object[] args, bool action)
    {
        if (target == null || string.IsNullOrEmpty(method))
        {
            return;
        }
        MethodInfo best = null;
        object[] bestArgs = null;
        foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (m.IsDefined(typeof(CutsceneEventExcludeAttribute), true))
            {
                continue;
            }
            bool named = m.Name == method;
            if (!named && action)
            {
                CutsceneActionAttribute a = (CutsceneActionAttribute)Attribute.GetCustomAttribute(m, typeof(CutsceneActionAttribute), true);
                named = a != null && a.name == method;
            }
            if (!named)
            {
                continue;
            }
            object[] bound = Bind(m.GetParameters(), args);
            if (bound == null)
            {
                continue;
            }
            // an overload taking exactly the given arguments wins over one that fills in defaults
            if (best == null || (m.GetParameters().Length == args.Length && best.GetParameters().Length != args.Length))
            {
                best = m;
                bestArgs = bound;
            }
        }
        if (best == null)
        {
            Debug.LogWarning("Cutscene: " + target.GetType().Name + " has no method " + method + " taking " + args.Length + " argument(s)");
            return;
        }
        try
        {
            best.Invoke(target, bestArgs);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException != null ? (Exception)e.InnerException : e);
        }
    }

    static object[] Bind(ParameterInfo[] ps, object[] args)
    {
        if (args.Length > ps.Length)
        {
            return null;
        }
        object[] bound = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            if (i >= args.Length)
            {
                if (!ps[i].IsOptional)
                {
                    return null;
                }
                bound[i] = ps[i].DefaultValue;
                continue;
            }
            object a = args[i];
            Type t = ps[i].ParameterType;
            if (a == null)
            {
                if (t.IsValueType)
                {
                    return null;
                }
                bound[i] = null;
            }
            else if (t.IsInstanceOfType(a))
            {
                bound[i] = a;
            }
            else if (t.IsPrimitive && a is IConvertible && a.GetType().IsPrimitive)
            {
                bound[i] = Convert.ChangeType(a, t, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                return null;
            }
        }
        return bound;
    }
}
