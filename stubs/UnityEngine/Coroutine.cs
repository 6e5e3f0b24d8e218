// Stand-in for Unity's coroutine types (not Unity's code): what a coroutine waits on, resumed by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string methodName;
        readonly IEnumerator first;
        internal bool done;
        object waitingOn;
        float resumeAt;
        bool waitEndOfFrame;
        bool registeredAtEnd;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            first = routine;
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine)
        {
            return first == routine;
        }

        internal void Wait(object y, bool inEndOfFrame)
        {
            waitingOn = y;
            frame = Time.frameCount;
            waitEndOfFrame = y is WaitForEndOfFrame;
            registeredAtEnd = inEndOfFrame;
            var seconds = y as WaitForSeconds;
            if (seconds != null)
                resumeAt = Time.time + seconds.seconds;
        }

        internal bool Ready(bool atEndOfFrame)
        {
            if (waitEndOfFrame)
                return atEndOfFrame && !(registeredAtEnd && frame == Time.frameCount);
            if (atEndOfFrame || frame == Time.frameCount)
                return false;
            if (waitingOn is WaitForSeconds)
                return Time.time >= resumeAt - 0.00001f;
            var custom = waitingOn as CustomYieldInstruction;
            if (custom != null)
                return !custom.keepWaiting;
            var async = waitingOn as AsyncOperation;
            if (async != null)
                return async.isDone;
            var other = waitingOn as Coroutine;
            if (other != null)
                return other.done;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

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

        public void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly System.Func<bool> predicate;

        public WaitUntil(System.Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress is only ever 0 or 1 here, while Unity reports values in between while the
        /// operation runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public int priority { get; set; }
        /// <summary>
        /// This stub only stores the flag, while in Unity setting it to false stops a scene load at
        /// progress 0.9, with isDone false until it is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}
