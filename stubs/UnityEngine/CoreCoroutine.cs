// Stand-in for Unity's coroutines (engine not available on .NET): Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame.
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

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, EndOfFrame, Routine, Www }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done, stopped;
        internal Wait wait;
        internal int frame;
        internal double until;
        internal WWW www;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> active = new List<Coroutine>();

        internal static void Reset() { active.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.IsAlive || !owner.gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            active.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.stopped || co.done) return;
                if (!co.owner.IsAlive || !co.owner.gameObject.Live) { co.stopped = true; return; }
                co.wait = Coroutine.Wait.None;
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (co.stopped) return;
                if (!more) { Finish(co); return; }
                object y = co.routine.Current;
                co.frame = Loop.frameCount;
                if (y is IEnumerator && !(y is Coroutine))
                    y = Start(co.owner, (IEnumerator)y, null);
                if (y is Coroutine)
                {
                    var other = (Coroutine)y;
                    if (other.done || other.stopped) continue;
                    co.wait = Coroutine.Wait.Routine;
                    other.waiters.Add(co);
                }
                else if (y is WaitForSeconds) { co.wait = Coroutine.Wait.Seconds; co.until = Loop.time + ((WaitForSeconds)y).seconds; }
                else if (y is WaitForEndOfFrame)
                {
                    co.wait = Coroutine.Wait.EndOfFrame;
                    if (!Loop.inFrame || Loop.endOfFrame) co.frame = Loop.frameCount + 1;
                }
                else if (y is WWW) { co.wait = Coroutine.Wait.Www; co.www = (WWW)y; }
                else co.wait = Coroutine.Wait.NextFrame;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (var w in co.waiters.ToArray()) if (w.wait == Coroutine.Wait.Routine) Step(w);
            co.waiters.Clear();
        }

        // After Update: resume yield null / WaitForSeconds / WWW coroutines.
        internal static void RunFrame()
        {
            foreach (var co in active.ToArray())
            {
                if (co.done || co.stopped || co.frame >= Loop.frameCount) continue;
                if (co.wait == Coroutine.Wait.NextFrame
                    || co.wait == Coroutine.Wait.Seconds && Loop.time + 1e-6 >= co.until
                    || co.wait == Coroutine.Wait.Www && co.www.isDone)
                    Step(co);
            }
            Clean();
        }

        internal static void RunEndOfFrame()
        {
            foreach (var co in active.ToArray())
                if (!co.done && !co.stopped && co.wait == Coroutine.Wait.EndOfFrame && co.frame <= Loop.frameCount) Step(co);
            Clean();
        }

        static void Clean() { active.RemoveAll(c => c.done || c.stopped); }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in active) if (ReferenceEquals(co.owner, owner) && !co.done && match(co)) co.stopped = true;
            Clean();
        }

        internal static void StopOwner(MonoBehaviour owner) { Stop(owner, c => true); }
    }
}
