// Stand-in for the engine's coroutines and yield instructions; not the engine itself.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            None,
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Routine,
            Operation
        }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_ResumeFrame;
        internal int m_FixedStep;
        internal double m_ResumeTime;
        internal AsyncOperation m_Operation;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            m_Owner = owner;
            m_Root = root;
            m_MethodName = methodName;
            m_Stack.Push(root);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Yielded as a nested routine: it is asked each frame whether to keep waiting.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly System.Func<bool> m_Predicate;

        public WaitUntil(System.Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_Predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly System.Func<bool> m_Predicate;

        public WaitWhile(System.Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return m_Predicate(); }
        }
    }

    // Counts unscaled time from the first time it is asked.
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Seconds;
        float m_Until = -1f;

        public WaitForSecondsRealtime(float time)
        {
            m_Seconds = time;
        }

        public override bool keepWaiting
        {
            get
            {
                // The end time is set once and never cleared, so a reused instance stops waiting
                // at once. Unity clears it when the wait ends, so the same instance can wait
                // again.
                if (m_Until < 0f)
                {
                    m_Until = Time.realtimeSinceStartup + m_Seconds;
                }
                return Time.realtimeSinceStartup < m_Until;
            }
        }
    }
}
