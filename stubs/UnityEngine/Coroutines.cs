// Stand-in of the Unity engine for this project: coroutines and their yield instructions. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>
    /// A running routine: nested IEnumerator yields run as sub-routines on its stack; it is resumed
    /// by PlayerLoop after Update (or at the end of the frame for WaitForEndOfFrame).
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        int yield_frame;
        double wait_until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Runs until the next yield that waits, or to the end.</summary>
        internal void Step()
        {
            while (!done)
            {
                if (stack.Count == 0) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    PlayerLoop.LogException(e, owner, "coroutine");
                    done = true;
                    return;
                }
                if (!moved) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                wait = y;
                yield_frame = Time.frameCount;
                if (y is WaitForSeconds w) wait_until = Time.time_d + w.seconds;
                return;
            }
        }

        /// <summary>Whether the current wait is over, in the coroutine phase or at the end of the frame.</summary>
        internal bool Ready(bool end_of_frame)
        {
            if (wait is WaitForEndOfFrame) return end_of_frame;
            if (end_of_frame || yield_frame == Time.frameCount) return false;
            if (wait is WaitForSeconds) return Time.time_d >= wait_until - 1e-6;
            if (wait is Coroutine c) return c.done;
            return true;
        }
    }

    /// <summary>Ends on the first frame where that many scaled seconds have passed (never while timeScale is 0).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Waits (a frame at a time) while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }
}
