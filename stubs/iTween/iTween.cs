// Stand-in for iTween (Pixelplacement iTween): move/rotate/scale tweens over game time, run by a component added to the target.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only two ease types exist here, unlike iTween, which also lists many curves such as
    /// easeInQuad and easeOutExpo; any other name makes ReadEnum fail, so the tween keeps the
    /// default exponential ease.
    /// </summary>
    public enum EaseType
    {
        linear,
        spring,
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    enum Kind
    {
        Move,
        Rotate,
        Scale,
    }

    // ---------------------------------------------------------------- static API

    // Pairs of key, value into a Hashtable: Hash("position", p, "time", 1f, ...).
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween: Hash needs an even number of arguments.");
            return null;
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length - 1; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    // Keys: position (Vector3/Transform) or x/y/z, or path (Vector3[]/Transform[]), time or speed, delay,
    // easetype, looptype, islocal, orienttopath, movetopath, oncomplete/oncompletetarget/oncompleteparams.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        RotateTo(target, Hash("rotation", rotation, "time", time));
    }

    // Keys: rotation (euler Vector3/Transform) or x/y/z, time or speed, delay, easetype, looptype, islocal, oncomplete...
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Rotate, args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    // Keys: scale (Vector3/Transform) or x/y/z, time or speed, delay, easetype, looptype, oncomplete...
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args);
    }

    // Stops and removes every tween running on target.
    public static void Stop(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Dispose();
        }
    }

    // Called every frame: turns target's world rotation part of the way towards the given euler angles,
    // reaching it in about `time` seconds; a time of zero or less reaches it at once.
    public static void RotateUpdate(GameObject target, Vector3 rotation, float time)
    {
        if (target == null)
        {
            return;
        }
        float part = time <= 0f ? 1f : Mathf.Clamp01(Time.deltaTime / time);
        Vector3 from = target.transform.eulerAngles;
        target.transform.eulerAngles = new Vector3(
            from.x + Mathf.DeltaAngle(from.x, rotation.x) * part,
            from.y + Mathf.DeltaAngle(from.y, rotation.y) * part,
            from.z + Mathf.DeltaAngle(from.z, rotation.z) * part);
    }

    // Point at t (0..1) on the smooth curve (Catmull-Rom) through all the points, from the first to the last.
    public static Vector3 Interp_2(Vector3[] pts, float t)
    {
        if (pts == null || pts.Length == 0)
        {
            return Vector3.zero;
        }
        int segments = pts.Length - 1;
        if (segments == 0)
        {
            return pts[0];
        }
        t = Mathf.Clamp01(t);
        float u = t * segments;
        int i = Mathf.Min((int)Mathf.Floor(u), segments - 1);
        float f = u - i;
        Vector3 p0 = pts[Mathf.Max(i - 1, 0)];
        Vector3 p1 = pts[i];
        Vector3 p2 = pts[i + 1];
        Vector3 p3 = pts[Mathf.Min(i + 2, segments)];
        float f2 = f * f;
        float f3 = f2 * f;
        return 0.5f * ((2f * p1)
            + (p2 - p0) * f
            + (2f * p0 - 5f * p1 + 4f * p2 - p3) * f2
            + (3f * p1 - p0 - 3f * p2 + p3) * f3);
    }

    // Scene-view gizmo drawing: there is no scene view here, so nothing is drawn.
    public static void DrawLine(Vector3[] line, Color color)
    {
    }

    // Scene-view gizmo drawing: there is no scene view here, so nothing is drawn.
    public static void DrawPath(Vector3[] path, Color color)
    {
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        if (target == null)
        {
            return;
        }
        // a new tween of the same kind replaces the one running on the target
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.kind == kind && !old.disposed)
            {
                old.Dispose();
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = Lower(args);
        tween.delayLeft = tween.ReadFloat("delay", 0f);
    }

    // iTween's keys are not case sensitive ("easeType", "onComplete", ...).
    static Hashtable Lower(Hashtable args)
    {
        Hashtable table = new Hashtable();
        if (args == null)
        {
            return table;
        }
        foreach (DictionaryEntry e in args)
        {
            string key = e.Key as string;
            table[key != null ? key.ToLowerInvariant() : e.Key] = e.Value;
        }
        return table;
    }

    // ---------------------------------------------------------------- the running tween

    Kind kind;
    Hashtable args;
    bool started;
    bool disposed;
    float delayLeft;
    float duration;
    float percent;
    bool reverse;
    bool hasEase;
    EaseType ease;
    LoopType loop;
    bool isLocal;
    bool orientToPath;
    Vector3 from;
    Vector3 to;
    Vector3[] path;

    /// <summary>
    /// Progress always uses Time.deltaTime, so timeScale slows or stops the tween; this stub reads
    /// no ignoretimescale key, which iTween uses to run a tween on unscaled time.
    /// </summary>
    void Update()
    {
        if (disposed || args == null)
        {
            return;
        }
        float dt = Time.deltaTime;
        if (!started)
        {
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f)
                {
                    return;
                }
            }
            Begin();
        }

        if (duration <= 0f)
        {
            percent = 1f;
        }
        else
        {
            percent += dt / duration;
        }

        if (percent < 1f)
        {
            Apply(reverse ? 1f - percent : percent);
            return;
        }

        // one run is over
        Apply(reverse ? 0f : 1f);
        if (loop == LoopType.none)
        {
            Dispose();
        }
        else if (loop == LoopType.loop)
        {
            percent = 0f;
        }
        else
        {
            percent = 0f;
            reverse = !reverse;
        }
        // Only oncomplete is sent in this stub; iTween also sends onstart and onupdate callbacks,
        // which are never read here.
        CallBack("oncomplete");
    }

    void Begin()
    {
        started = true;
        ease = EaseType.linear;
        hasEase = ReadEnum("easetype", ref ease);
        loop = LoopType.none;
        ReadEnum("looptype", ref loop);
        isLocal = ReadBool("islocal", false);
        orientToPath = ReadBool("orienttopath", false);

        Transform t = transform;
        float distance;
        if (kind == Kind.Move)
        {
            from = isLocal ? t.localPosition : t.position;
            if (args.Contains("path"))
            {
                path = ReadPath(ReadBool("movetopath", true));
                distance = PathLength(path);
            }
            else
            {
                to = ReadTarget("position", from);
                distance = Vector3.Distance(from, to);
            }
        }
        else if (kind == Kind.Rotate)
        {
            from = isLocal ? t.localEulerAngles : t.eulerAngles;
            to = ReadTarget("rotation", from);
            // turn the short way round on each axis
            to = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x),
                from.y + Mathf.DeltaAngle(from.y, to.y),
                from.z + Mathf.DeltaAngle(from.z, to.z));
            distance = Vector3.Distance(from, to);
        }
        else
        {
            from = t.localScale;
            to = ReadTarget("scale", from);
            distance = Vector3.Distance(from, to);
        }

        if (args.Contains("speed"))
        {
            float speed = ReadFloat("speed", 0f);
            duration = speed > 0f ? distance / speed : 0f;
        }
        else
        {
            duration = ReadFloat("time", 1f);
        }
    }

    void Apply(float p)
    {
        float e = Ease(p);
        Transform t = transform;
        if (kind == Kind.Move)
        {
            Vector3 pos = path != null ? Interp_2(path, e) : from + (to - from) * e;
            if (orientToPath && path != null)
            {
                Vector3 ahead = Interp_2(path, Mathf.Min(e + 0.01f, 1f));
                if (ahead == pos)
                {
                    ahead = pos + (pos - Interp_2(path, Mathf.Max(e - 0.01f, 0f)));
                }
                if (ahead != pos)
                {
                    t.LookAt(isLocal && t.parent != null ? t.parent.TransformPoint(ahead) : ahead);
                }
            }
            if (isLocal)
            {
                t.localPosition = pos;
            }
            else
            {
                t.position = pos;
            }
        }
        else if (kind == Kind.Rotate)
        {
            Vector3 euler = from + (to - from) * e;
            if (isLocal)
            {
                t.localEulerAngles = euler;
            }
            else
            {
                t.eulerAngles = euler;
            }
        }
        else
        {
            t.localScale = from + (to - from) * e;
        }
    }

    float Ease(float p)
    {
        if (p <= 0f)
        {
            return 0f;
        }
        if (p >= 1f)
        {
            return 1f;
        }
        if (!hasEase)
        {
            // iTween's default ease: fast start, slowing down exponentially to the end
            return 1f - Mathf.Pow(2f, -10f * p);
        }
        if (ease == EaseType.spring)
        {
            // overshoots the end and settles on it
            return 1f - (1f - p) * Mathf.Exp(-4f * p) * Mathf.Cos(3f * Mathf.PI * p);
        }
        return p;
    }

    void Dispose()
    {
        if (disposed)
        {
            return;
        }
        disposed = true;
        Destroy(this);
    }

    void CallBack(string key)
    {
        string method = args[key] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject receiver = args[key + "target"] as GameObject;
        if (receiver == null)
        {
            receiver = gameObject;
        }
        if (receiver == null)
        {
            return;
        }
        object param = args[key + "params"];
        if (param != null)
        {
            receiver.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
    }

    // ---------------------------------------------------------------- reading the arguments

    Vector3 ReadTarget(string key, Vector3 current)
    {
        Vector3 v = current;
        object o = args[key];
        if (o is Vector3)
        {
            v = (Vector3)o;
        }
        else if (o is Transform)
        {
            Transform tr = (Transform)o;
            if (kind == Kind.Move)
            {
                v = isLocal ? tr.localPosition : tr.position;
            }
            else if (kind == Kind.Rotate)
            {
                v = isLocal ? tr.localEulerAngles : tr.eulerAngles;
            }
            else
            {
                v = tr.localScale;
            }
        }
        if (args.Contains("x"))
        {
            v.x = ReadFloat("x", v.x);
        }
        if (args.Contains("y"))
        {
            v.y = ReadFloat("y", v.y);
        }
        if (args.Contains("z"))
        {
            v.z = ReadFloat("z", v.z);
        }
        return v;
    }

    Vector3[] ReadPath(bool moveToPath)
    {
        List<Vector3> points = new List<Vector3>();
        object o = args["path"];
        if (o is Vector3[])
        {
            points.AddRange((Vector3[])o);
        }
        else if (o is Transform[])
        {
            foreach (Transform tr in (Transform[])o)
            {
                points.Add(isLocal ? tr.localPosition : tr.position);
            }
        }
        // without movetopath false, the tween first goes from where the object is to the path's start
        if (moveToPath && (points.Count == 0 || points[0] != from))
        {
            points.Insert(0, from);
        }
        if (points.Count == 0)
        {
            points.Add(from);
        }
        return points.ToArray();
    }

    static float PathLength(Vector3[] pts)
    {
        float length = 0f;
        Vector3 last = Interp_2(pts, 0f);
        int steps = pts.Length * 20;
        for (int i = 1; i <= steps; i++)
        {
            Vector3 p = Interp_2(pts, (float)i / steps);
            length += Vector3.Distance(last, p);
            last = p;
        }
        return length;
    }

    float ReadFloat(string key, float fallback)
    {
        object o = args[key];
        if (o == null)
        {
            return fallback;
        }
        try
        {
            return Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return fallback;
        }
    }

    bool ReadBool(string key, bool fallback)
    {
        object o = args[key];
        if (o is bool)
        {
            return (bool)o;
        }
        return fallback;
    }

    // An enum value given as the enum or as its name (iTween accepts both).
    bool ReadEnum<T>(string key, ref T value) where T : struct
    {
        object o = args[key];
        if (o is T)
        {
            value = (T)o;
            return true;
        }
        string s = o as string;
        T parsed;
        if (s != null && Enum.TryParse<T>(s, true, out parsed))
        {
            value = parsed;
            return true;
        }
        return false;
    }
}
