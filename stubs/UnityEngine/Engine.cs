// Stand-in for the Unity player loop (internal part of the UnityEngine stand-in): scene registry, script life cycle, coroutines, Invoke, destroy queue, level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<DestroyEntry> s_DestroyQueue = new List<DestroyEntry>();
        static readonly List<LevelLoad> s_LevelLoads = new List<LevelLoad>();

        internal static bool s_QuitRequested;
        static bool s_QuitSent;

        class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Rate;
            public bool Cancelled;
        }

        struct DestroyEntry
        {
            public Object Obj;
            public float Time;
        }

        class LevelLoad
        {
            public string Name;
            public bool Additive;
            public AsyncOperation Operation;
        }

        // ---------------------------------------------------------------- registry

        internal static void RegisterGameObject(GameObject go)
        {
            s_GameObjects.Add(go);
            go.m_Live = go.activeInHierarchy;
        }

        /// <summary>A cloned object joins the scene asleep; RefreshLive then wakes it.</summary>
        internal static void RegisterClone(GameObject go)
        {
            s_GameObjects.Add(go);
            go.m_Live = false;
        }

        /// <summary>Scene objects (never assets), in creation order; safe while objects are added.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_GameObjects.Count; i++)
            {
                GameObject go = s_GameObjects[i];
                if (!go.m_Destroyed) yield return go;
            }
        }

        internal static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            for (int i = 0; i < s_Behaviours.Count; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (!mb.m_Destroyed && mb.m_GameObject.m_Live) yield return mb;
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(root.m_Transform, list);
            return list;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children.ToArray())
                if (!c.m_Destroyed) Collect(c, list);
        }

        // ---------------------------------------------------------------- components and activation

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null || go.m_Destroyed) return null;
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + (type == null ? "null" : type.Name) + " is not a component type");
                return null;
            }
            if (type == typeof(Transform)) return go.m_Transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type named by RequireComponent is added here; Unity adds each of
                // the up to three types it names.
                Type t = req.m_Type0;
                if (t != null && t != type && go.GetComponent(t) == null) AddComponent(go, t);
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            c.OnAttached();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.m_IsAsset)
            {
                s_Behaviours.Add(mb);
                if (go.m_Live) ActivateBehaviour(mb);
            }
            return c;
        }

        /// <summary>Registers a cloned script (Instantiate) without running anything yet.</summary>
        internal static void RegisterClonedBehaviour(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
        }

        static void ActivateBehaviour(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.CallNoArg(mb, "Awake");
            }
            if (mb.m_Destroyed || !go.m_Live) return;
            if (mb.m_Enabled && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                Messages.CallNoArg(mb, "OnEnable");
            }
        }

        static void DeactivateBehaviour(MonoBehaviour mb)
        {
            if (mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Messages.CallNoArg(mb, "OnDisable");
            }
        }

        /// <summary>Brings the life cycle of the object's subtree in line with its active state.</summary>
        internal static void RefreshLive(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                bool want = !go.m_IsAsset && !go.m_Destroyed && go.activeInHierarchy;
                if (want == go.m_Live) continue;
                go.m_Live = want;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    if (go.m_Live != want) break;
                    if (want) ActivateBehaviour(mb);
                    else
                    {
                        DeactivateBehaviour(mb);
                        StopCoroutines(mb, null);
                    }
                }
            }
        }

        internal static void OnBehaviourEnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.m_Live || !mb.m_Awoken) return;
            if (mb.m_Enabled && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                Messages.CallNoArg(mb, "OnEnable");
            }
            else if (!mb.m_Enabled && mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Messages.CallNoArg(mb, "OnDisable");
            }
        }

        // ---------------------------------------------------------------- destroying

        internal static void QueueDestroy(Object obj, float t)
        {
            DestroyEntry e;
            e.Obj = obj;
            e.Time = Time.time + Math.Max(0f, t);
            s_DestroyQueue.Add(e);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null) { DestroyComponent(c); return; }
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> all = Subtree(root);
            // scripts of live objects are disabled first, then told they are destroyed
            foreach (GameObject go in all)
            {
                if (!go.m_Live) continue;
                go.m_Live = false;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed) DeactivateBehaviour(mb);
                }
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed && mb.m_Awoken && !go.m_IsAsset)
                    {
                        mb.m_Awoken = false;
                        Messages.CallNoArg(mb, "OnDestroy");
                    }
                }
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    // a plain reference test: the script already compares equal to null once marked destroyed
                    if (!ReferenceEquals(mb, null)) { StopCoroutines(mb, null); CancelInvoke(mb, null); }
                }
                go.m_Destroyed = true;
                go.m_Live = false;
            }
            Transform rt = root.m_Transform;
            if (rt.m_Parent != null)
            {
                rt.m_Parent.m_Children.Remove(rt);
                rt.m_Parent = null;
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_GameObject.m_Live) DeactivateBehaviour(mb);
                StopCoroutines(mb, null);
                if (mb.m_Awoken && !mb.m_GameObject.m_IsAsset)
                {
                    mb.m_Awoken = false;
                    Messages.CallNoArg(mb, "OnDestroy");
                }
                CancelInvoke(mb, null);
            }
            c.m_Destroyed = true;
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner == null || owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.m_Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner != null && owner.m_GameObject != null ? owner.m_GameObject.name : "") + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_MethodName = methodName;
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                co.m_Wait = Coroutine.Wait.None;
                bool more;
                try
                {
                    more = co.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    LogScriptException(e, co.m_Owner, "coroutine " + (co.m_MethodName ?? co.m_Routine.GetType().Name));
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return; // stopped from inside
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object y = co.m_Routine.Current;
                co.m_WaitFrame = Time.frameCount;
                if (y is IEnumerator && !(y is Coroutine))
                {
                    y = StartCoroutine(co.m_Owner, (IEnumerator)y, null);
                    if (co.m_Done) return;
                    if (y == null) { co.m_Wait = Coroutine.Wait.NextFrame; return; }
                }
                Coroutine child = y as Coroutine;
                if (child != null)
                {
                    if (child.m_Done) continue;
                    co.m_Wait = Coroutine.Wait.Child;
                    child.m_Waiters.Add(co);
                    return;
                }
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null)
                {
                    co.m_Wait = Coroutine.Wait.Seconds;
                    co.m_WaitUntil = Time.time + ws.m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame) { co.m_Wait = Coroutine.Wait.EndOfFrame; return; }
                AsyncOperation op = y as AsyncOperation;
                if (op != null) { co.m_Wait = Coroutine.Wait.Operation; co.m_Operation = op; return; }
                WWW www = y as WWW;
                if (www != null) { co.m_Wait = Coroutine.Wait.Operation; co.m_WWW = www; return; }
                // Any other yielded value, WaitForFixedUpdate included, resumes on the next frame;
                // in Unity a WaitForFixedUpdate resumes after the next physics step.
                co.m_Wait = Coroutine.Wait.NextFrame;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            Coroutine[] waiters = co.m_Waiters.ToArray();
            co.m_Waiters.Clear();
            foreach (Coroutine w in waiters)
                if (!w.m_Done && w.m_Wait == Coroutine.Wait.Child) Step(w);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, owner) && (methodName == null || co.m_MethodName == methodName))
                    co.m_Done = true;
        }

        static void ResumeCoroutines(Coroutine.Wait kind)
        {
            Coroutine[] snapshot = s_Coroutines.ToArray();
            int frame = Time.frameCount;
            foreach (Coroutine co in snapshot)
            {
                if (co.m_Done) continue;
                bool ready = false;
                switch (co.m_Wait)
                {
                    case Coroutine.Wait.NextFrame:
                        ready = kind == Coroutine.Wait.NextFrame && co.m_WaitFrame < frame;
                        break;
                    case Coroutine.Wait.Seconds:
                        ready = kind == Coroutine.Wait.NextFrame && co.m_WaitFrame < frame && Time.time >= co.m_WaitUntil;
                        break;
                    case Coroutine.Wait.Operation:
                        ready = kind == Coroutine.Wait.NextFrame && co.m_WaitFrame < frame &&
                                (co.m_Operation != null ? co.m_Operation.isDone : co.m_WWW == null || co.m_WWW.isDone);
                        if (ready) { co.m_Operation = null; co.m_WWW = null; }
                        break;
                    case Coroutine.Wait.EndOfFrame:
                        ready = kind == Coroutine.Wait.EndOfFrame;
                        break;
                }
                if (ready) Step(co);
            }
        }

        // ---------------------------------------------------------------- Invoke

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float rate)
        {
            InvokeEntry e = new InvokeEntry();
            e.Owner = owner;
            e.Method = methodName;
            e.Time = Time.time + Math.Max(0f, delay);
            e.Rate = rate;
            s_Invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName))
                    e.Cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            return s_Invokes.Exists(e => !e.Cancelled && ReferenceEquals(e.Owner, owner) && e.Method == methodName);
        }

        static void RunInvokes()
        {
            InvokeEntry[] snapshot = s_Invokes.ToArray();
            foreach (InvokeEntry e in snapshot)
            {
                if (e.Cancelled) continue;
                if (e.Owner.m_Destroyed) { e.Cancelled = true; continue; }
                if (Time.time < e.Time) continue;
                if (e.Rate > 0f) e.Time += e.Rate;
                else e.Cancelled = true;
                MethodInfo m = Messages.FindNoArg(e.Owner.GetType(), e.Method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                    e.Cancelled = true;
                    continue;
                }
                Messages.Call(e.Owner, m, null);
            }
            s_Invokes.RemoveAll(x => x.Cancelled);
        }

        // ---------------------------------------------------------------- levels

        internal static AsyncOperation QueueLevelLoad(string name, bool additive)
        {
            LevelLoad l = new LevelLoad();
            l.Name = name;
            l.Additive = additive;
            l.Operation = new AsyncOperation();
            s_LevelLoads.Add(l);
            return l.Operation;
        }

        static void RunLevelLoads()
        {
            while (s_LevelLoads.Count > 0)
            {
                LevelLoad l = s_LevelLoads[0];
                s_LevelLoads.RemoveAt(0);
                // A load creates no scene content and sends no OnLevelWasLoaded; it only destroys
                // the old root objects not kept by DontDestroyOnLoad and records the name, whereas
                // Unity builds the new scene and sends that message.
                if (!l.Additive)
                {
                    foreach (GameObject go in s_GameObjects.ToArray())
                        if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
                            DestroyNow(go);
                    Application.s_LoadedLevelName = l.Name;
                }
                l.Operation.m_Progress = 1f;
                l.Operation.m_IsDone = true;
                Debug.Log("[Engine] level loaded: " + l.Name + (l.Additive ? " (additive)" : ""));
            }
        }

        // ---------------------------------------------------------------- frame

        static void RunStarts()
        {
            int count = s_Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (mb.m_Started || mb.m_Destroyed || !mb.m_EnableCalled) continue;
                mb.m_Started = true;
                object r = Messages.CallNoArg(mb, "Start");
                IEnumerator routine = r as IEnumerator;
                if (routine != null && !mb.m_Destroyed) StartCoroutine(mb, routine, "Start");
            }
        }

        static void CallAll(string method)
        {
            int count = s_Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (!mb.m_Started || mb.m_Destroyed || !mb.m_EnableCalled) continue;
                MethodInfo m = Messages.FindNoArg(mb.GetType(), method);
                if (m != null) Messages.Call(mb, m, null);
            }
        }

        internal static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();

            RunStarts();

            // fixed steps
            while (Time.TakeFixedStep())
            {
                Time.s_InFixedStep = true;
                CallAll("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.s_InFixedStep = false;
            }

            RunStarts();
            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(Coroutine.Wait.NextFrame);
            Animation.AdvanceAll(Time.deltaTime);
            CallAll("LateUpdate");

            // No rendering or OnGUI step runs between LateUpdate and the end-of-frame coroutines,
            // as it does in Unity.
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);
            RunDestroyQueue();
            RunLevelLoads();

            if (s_QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                foreach (MonoBehaviour mb in new List<MonoBehaviour>(LiveBehaviours()))
                    Messages.CallNoArg(mb, "OnApplicationQuit");
            }

            Compact();
        }

        static void RunDestroyQueue()
        {
            if (s_DestroyQueue.Count == 0) return;
            DestroyEntry[] snapshot = s_DestroyQueue.ToArray();
            s_DestroyQueue.Clear();
            foreach (DestroyEntry e in snapshot)
            {
                if (e.Obj.m_Destroyed) continue;
                if (e.Time <= Time.time) DestroyNow(e.Obj);
                else s_DestroyQueue.Add(e);
            }
        }

        static void Compact()
        {
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        /// <summary>Sends a message with one argument to every live script (OnApplicationPause etc.).</summary>
        internal static void SendToAll(string method, object value, bool hasArg)
        {
            HashSet<GameObject> seen = new HashSet<GameObject>();
            foreach (MonoBehaviour mb in new List<MonoBehaviour>(LiveBehaviours()))
                if (seen.Add(mb.m_GameObject)) Messages.Send(mb.m_GameObject, method, value, hasArg);
        }

        internal static void Reset()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
            foreach (GameObject go in s_GameObjects) go.m_Destroyed = true;
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            foreach (Coroutine co in s_Coroutines) co.m_Done = true;
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_LevelLoads.Clear();
            s_QuitRequested = false;
            s_QuitSent = false;
        }

        internal static void LogScriptException(Exception e, MonoBehaviour mb, string where)
        {
            string who = mb != null ? mb.GetType().Name + "." + where + " (object '" + (mb.m_GameObject != null ? mb.m_GameObject.m_Name : "") + "')" : where;
            Debug.LogExceptionIn(e, who);
        }
    }
}
