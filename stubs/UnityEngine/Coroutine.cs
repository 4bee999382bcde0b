// Stand-in for Unity's Coroutine and WaitForSeconds: an IEnumerator stepped once per frame by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal int frame;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // What it yielded is over: null waits a frame, WaitForSeconds scaled time, a Coroutine or WWW till done.
        internal bool Ready
        {
            get
            {
                if (wait is WaitForSeconds) return Time.time >= until;
                if (wait is Coroutine c) return c.done;
                if (wait is WWW w) return w.isDone;
                return true;
            }
        }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested until it ends; at its end, whoever waits on it goes on.
        internal void Advance()
        {
            frame = Time.frameCount;
            while (stack.Count > 0)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                wait = stack.Peek().Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds s) until = Time.time + s.seconds;
                return;
            }
            Finish();
            foreach (Coroutine c in EngineLoop.coroutines.ToArray())
                if (c.wait == this && !c.done) c.Advance();
        }

        internal void Finish()
        {
            done = true;
            EngineLoop.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
