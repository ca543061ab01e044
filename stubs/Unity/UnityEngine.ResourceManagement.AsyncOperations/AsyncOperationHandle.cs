// Stand-in for UnityEngine.ResourceManagement.AsyncOperations: Addressables operation handles, finished by the frame loop, yieldable from coroutines.
using System;
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public struct AsyncOperationHandle<T> : IEnumerator
    {
        internal readonly Operation<T> op;
        internal AsyncOperationHandle(Operation<T> op) => this.op = op;

        public T Result => op.result;
        public AsyncOperationStatus Status => op.status;
        public bool IsDone => op.status != AsyncOperationStatus.None;

        /// <summary>Raised from the frame loop when the operation ends; subscribing to a finished one raises it on the next operations pass.</summary>
        public event Action<AsyncOperationHandle<T>> Completed
        {
            add
            {
                var o = op;
                if (!IsDone) o.completed += value;
                else new AsyncOperation().completed += _ => o.Raise(value);
            }
            remove => op.completed -= value;
        }

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
    }

    /// <summary>Runs its work on the first frame after it starts: the work's value succeeds it, an exception fails it (and is logged).</summary>
    internal sealed class Operation<T>
    {
        internal AsyncOperationStatus status;
        internal T result;
        internal Action<AsyncOperationHandle<T>> completed;

        internal static AsyncOperationHandle<T> Start(Func<T> work)
        {
            var o = new Operation<T>();
            int frame = Time.frameCount;
            var op = new AsyncOperation { check = () => Time.frameCount > frame };
            op.completed += _ =>
            {
                try { o.result = work(); o.status = AsyncOperationStatus.Succeeded; }
                catch (Exception e) { o.status = AsyncOperationStatus.Failed; Debug.LogException(e); }
                o.Raise(o.completed);
            };
            return new AsyncOperationHandle<T>(o);
        }

        internal void Raise(Action<AsyncOperationHandle<T>> handlers)
        {
            if (handlers == null) return;
            foreach (Action<AsyncOperationHandle<T>> h in handlers.GetInvocationList())
                try { h(new AsyncOperationHandle<T>(this)); }
                catch (Exception e) { Debug.LogException(e); }
        }
    }
}
