// Stand-in for UnityEngine.MonoBehaviour (Unity 4 API): script base with coroutines, Invoke and the life-cycle state the frame loop drives.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;          // Awake has run
        internal bool m_EnableCalled;    // OnEnable delivered and OnDisable not yet
        internal bool m_Started;         // Start has run (or is running)

        public MonoBehaviour() { }

        internal override void OnEnabledChanged()
        {
            Engine.OnBehaviourEnabledChanged(this);
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Starts the coroutine method of this name (private too), with at most one argument.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.FindMethod(GetType(), methodName, value != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, this)) routine.m_Done = true;
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null);
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.IsInvoking(this, methodName);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }
    }
}
