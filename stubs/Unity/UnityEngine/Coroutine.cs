// Stand-in for Unity's coroutines and yield instructions: a coroutine steps once a frame, or when what it waits for is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> wait;
        internal bool endOfFrame, done;
        internal int lastStepFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Step()
        {
            wait = null;
            endOfFrame = false;
            lastStepFrame = Time.frameCount;
            while (stack.Count > 0 && !done)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!more) { stack.Pop(); continue; }
                if (Await(stack.Peek().Current)) return;
            }
            done = true;
            Engine.coroutines.Remove(this);
        }

        /// <summary>Sets what the coroutine waits for; false when the yielded value is a nested routine to run at once.</summary>
        bool Await(object value)
        {
            switch (value)
            {
                case WaitForSeconds w:
                    float until = Time.time + w.seconds;
                    wait = () => Time.time >= until;
                    return true;
                case WaitForSecondsRealtime r:
                    float realUntil = Time.unscaledTime + r.waitTime;
                    wait = () => Time.unscaledTime >= realUntil;
                    return true;
                // Resumes in the second coroutine pass after LateUpdate, with no rendering in
                // between, unlike Unity, which waits until the frame has been rendered.
                case WaitForEndOfFrame _:
                    endOfFrame = true;
                    return true;
                case Coroutine c:
                    wait = () => c.done;
                    return true;
                case AsyncOperation op:
                    wait = () => op.isDone;
                    return true;
                case IEnumerator nested:
                    stack.Push(nested);
                    return false;
                default:
                    return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) => waitTime = time;
        /// <summary>
        /// Always false here, so stepping this object as an enumerator ends at once; the real-time
        /// wait is kept only because Coroutine.Await matches this type before the IEnumerator case,
        /// unlike Unity, whose keepWaiting itself checks real time.
        /// </summary>
        public override bool keepWaiting => false;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => predicate();
    }

    /// <summary>An operation that finishes over frames: done when its check says so, then `completed` is raised once.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> check;
        bool finished;
        public AsyncOperation() => Engine.operations.Add(this);
        public bool isDone
        {
            get
            {
                if (!finished && (check == null || check()))
                {
                    finished = true;
                    completedEvent?.Invoke(this);
                }
                return finished;
            }
        }
        Action<AsyncOperation> completedEvent;
        public event Action<AsyncOperation> completed
        {
            add { completedEvent += value; if (finished) value(this); }
            remove => completedEvent -= value;
        }
    }
}
