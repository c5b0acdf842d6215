// Stand-in for UnityEngine.Coroutine, the yield instructions and MonoBehaviour.Invoke timers (Unity engine, not available here): run on the player loop in game time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> all = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int waitFrame;
        float waitUntil;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, method = method };
            c.stack.Push(routine);
            all.Add(c);
            c.Run();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in all.ToArray()) if (c.owner == (object)owner && which(c)) c.Finish();
        }
        internal static void Clear() { all.Clear(); }

        void Finish() { done = true; all.Remove(this); }

        void Run()
        {
            while (!done)
            {
                if (stack.Count == 0) { Finish(); return; }
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (!moved) { stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator inner && !(cur is CustomYieldInstruction)) { stack.Push(inner); continue; }
                wait = cur;
                waitFrame = Time.frameCount;
                if (cur is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
        }

        bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= waitUntil;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return Time.frameCount > waitFrame;
            }
        }

        // endOfFrame: resume only the coroutines waiting for WaitForEndOfFrame
        internal static void Tick(bool endOfFrame)
        {
            foreach (var c in all.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.Live) { c.Finish(); continue; }
                if ((c.wait is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready;
                try { ready = c.Ready(); }
                catch (Exception e) { Debug.LogException(e); c.Finish(); continue; }
                if (ready) c.Run();
            }
        }
    }

    internal sealed class InvokeTimer
    {
        static readonly List<InvokeTimer> all = new List<InvokeTimer>();
        MonoBehaviour owner;
        string method;
        float due, repeat;

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (Lifecycle.Find(owner.GetType(), method, -1) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            all.Add(new InvokeTimer { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }
        internal static void Cancel(MonoBehaviour owner, string method) { all.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method)); }
        internal static void Clear() { all.Clear(); }

        internal static void Tick()
        {
            foreach (var t in all.ToArray())
            {
                if (!all.Contains(t) || t.due > Time.time) continue;
                if (!t.owner) { all.Remove(t); continue; }
                if (t.repeat > 0f) t.due += t.repeat; else all.Remove(t);
                Lifecycle.Call(t.owner, t.method);
            }
        }
    }
}
