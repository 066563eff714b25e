// Stand-in for Unity's coroutine machinery (YieldInstruction family, Coroutine, AsyncOperation), engine not available here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float wait_until = -1f;
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (wait_until < 0f) wait_until = Time.realtimeSinceStartup + waitTime;
                bool waiting = Time.realtimeSinceStartup < wait_until;
                if (!waiting) wait_until = -1f;
                return waiting;
            }
        }

        public override void Reset() { wait_until = -1f; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public event Action<AsyncOperation> completed
        {
            // Handlers run at once when added, which Unity does only for a finished operation;
            // remove does nothing.
            add { value?.Invoke(this); }
            remove { }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, Frame, Seconds, Custom, Child, EndOfFrame, Fixed }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method_name;
        internal bool done;
        internal Wait wait;
        internal int yield_frame;
        internal int yield_phase;
        internal float wait_time;
        internal CustomYieldInstruction custom;
        internal Coroutine child;
        internal bool nested;
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        static int phase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (Object.IsNull(owner)) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            return StartInternal(owner, routine, methodName, false);
        }

        static Coroutine StartInternal(MonoBehaviour owner, IEnumerator routine, string methodName, bool nested)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine, method_name = methodName, nested = nested };
            running.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                bool moved;
                try { moved = co.routine.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!moved) { Finish(co); return; }
                if (!SetWait(co, co.routine.Current)) return;
            }
        }

        // Returns true when the coroutine may continue at once.
        static bool SetWait(Coroutine co, object y)
        {
            co.yield_frame = Time.frameCount;
            co.yield_phase = phase;
            co.custom = null;
            co.child = null;
            switch (y)
            {
                case WaitForSeconds ws:
                    co.wait = Coroutine.Wait.Seconds;
                    co.wait_time = Time.time + ws.seconds;
                    return false;
                case WaitForEndOfFrame _:
                    co.wait = Coroutine.Wait.EndOfFrame;
                    return false;
                case WaitForFixedUpdate _:
                    co.wait = Coroutine.Wait.Fixed;
                    return false;
                case Coroutine c:
                    if (c.done) return true;
                    co.wait = Coroutine.Wait.Child;
                    co.child = c;
                    return false;
                case CustomYieldInstruction cy:
                    co.wait = Coroutine.Wait.Custom;
                    co.custom = cy;
                    return false;
                case IEnumerator e:
                    Coroutine sub = StartInternal(co.owner, e, null, true);
                    if (sub.done) return true;
                    co.wait = Coroutine.Wait.Child;
                    co.child = sub;
                    return false;
                default:
                    co.wait = Coroutine.Wait.Frame;
                    return false;
            }
        }

        static void Finish(Coroutine co)
        {
            if (co.done) return;
            co.done = true;
            running.Remove(co);
            foreach (Coroutine p in running.ToArray())
                if (!p.done && p.wait == Coroutine.Wait.Child && p.child == co)
                {
                    p.wait = Coroutine.Wait.None;
                    p.child = null;
                    Step(p);
                }
        }

        static bool OwnerAlive(Coroutine co) => !Object.IsNull(co.owner) && co.owner.gameObject.activeInHierarchy;

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner && !co.done && which(co)) Kill(co);
        }

        static void Kill(Coroutine co)
        {
            if (co.done) return;
            co.done = true;
            running.Remove(co);
            if (co.child != null && co.child.nested) Kill(co.child);
        }

        internal static void StopAll(MonoBehaviour owner) => Stop(owner, c => true);

        internal static void RunFramePhase()
        {
            phase++;
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                if (!OwnerAlive(co)) { Kill(co); continue; }
                bool ready;
                switch (co.wait)
                {
                    case Coroutine.Wait.Frame: ready = Time.frameCount > co.yield_frame; break;
                    case Coroutine.Wait.Seconds: ready = Time.frameCount > co.yield_frame && Time.time >= co.wait_time; break;
                    case Coroutine.Wait.Custom:
                        ready = false;
                        if (co.yield_phase < phase)
                        {
                            try { ready = !co.custom.keepWaiting; }
                            catch (Exception e) { Debug.LogException(e); Kill(co); continue; }
                        }
                        break;
                    default: ready = false; break;
                }
                if (ready)
                {
                    co.wait = Coroutine.Wait.None;
                    Step(co);
                }
            }
        }

        internal static void RunWaiting(Coroutine.Wait kind)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.wait != kind) continue;
                if (!OwnerAlive(co)) { Kill(co); continue; }
                co.wait = Coroutine.Wait.None;
                Step(co);
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running) co.done = true;
            running.Clear();
            phase = 0;
        }
    }
}
