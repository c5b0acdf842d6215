/*
 * Gives a coroutine a handle to wait on background work: a worker starts its own coroutine,
 * returns this object at once and calls SetComplete when done. Yielded from a Unity coroutine, the
 * object is stepped once per frame through MoveNext, which returns true until SetComplete runs, so
 * the caller resumes only after completion.
 */
using System.Collections;
using UnityEngine;

namespace FrameWork
{
    public class AsyncLoadProcess : IEnumerator
    {
        
        private bool m_IsDone = false;
        private AsyncOperation operation;
        public float Process
        {
            get
            {
                // Progress reads 0 until SetAsyncOperation supplies an operation, then mirrors
                // that operation's progress.
                if (operation == null)
                {
                    return 0f;
                }
                else
                {
                    return operation.progress;
                }
            }
        }

        public bool IsDone
        {
            get { return m_IsDone; }
        }

        public bool MoveNext()
        {
            return !m_IsDone;
        }

        /// <summary>
        /// Reset this instance.
        /// </summary>
        public void Reset()
        {
            // Clearing the flag lets the same object be waited on again.
            m_IsDone = false;
        }

        /// <summary>
        /// Sets the complete.
        /// </summary>
        public void SetComplete()
        {
            m_IsDone = true;
        }

        /// <summary>
        /// Gets the current.
        /// </summary>
        /// <value>The current.</value>
        public object Current { get; private set; }

        public void SetAsyncOperation(AsyncOperation operation)
        {
            this.operation = operation;
        }
    }
}
