// Stand-in for UnityEngine.YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame (Unity 4 API).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }

    /// <summary>A running coroutine; yield it from another coroutine to wait until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, EndOfFrame, Child, Operation }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_WaitFrame;          // frame in which the current wait began
        internal float m_WaitUntil;        // game time for WaitForSeconds
        internal AsyncOperation m_Operation;
        internal WWW m_WWW;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine() { }
    }
}
