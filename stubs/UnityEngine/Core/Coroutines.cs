// Stand-in for Unity's coroutine and yield types (engine not available here): Coroutine, YieldInstruction,
// WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, CustomYieldInstruction, WaitUntil, WaitWhile,
// AsyncOperation. Engine.Tick resumes the coroutines.
using System;
using System.Collections;
using System.Threading;
using UnityEngine.Host;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool m_Done;

        internal Coroutine()
        {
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

    // As in Unity, a CustomYieldInstruction is an enumerator that keeps the coroutine waiting while keepWaiting.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_WaitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f)
                {
                    m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait)
                {
                    m_WaitUntil = -1f;
                }
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting => m_Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        private volatile bool m_IsDone;
        private Action<AsyncOperation> m_Completed;

        public bool isDone => m_IsDone;
        /// <summary>
        /// Progress takes only fixed values here: 0 while a load waits for its frame, 0.9 while
        /// activation is held back, and 1 when done. Unity reports the loading progress in between.
        /// </summary>
        public float progress => m_IsDone ? 1f : allowSceneActivation ? 0f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone)
                {
                    value(this);
                }
                else
                {
                    m_Completed += value;
                }
            }
            remove => m_Completed -= value;
        }

        // Finishes the operation on the main thread: at once there, at the next frame from any other thread.
        internal void SetDone()
        {
            if (!Engine.IsMainThread)
            {
                Engine.Post(SetDone);
                return;
            }
            if (m_IsDone)
            {
                return;
            }
            m_IsDone = true;
            Action<AsyncOperation> handler = Interlocked.Exchange(ref m_Completed, null);
            try
            {
                handler?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
