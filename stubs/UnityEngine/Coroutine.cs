// Stand-in for the Unity engine: coroutines, stepped once a frame by Host on the loop's own clock.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The stand-in has no time scale, so real time is the loop's clock too.</summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        Coroutine waitingFor;
        double until;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Runs until the next yield that waits; a nested IEnumerator runs in place.</summary>
        internal void Run()
        {
            while (!done && stack.Count > 0)
            {
                var routine = stack.Peek();
                if (!routine.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                frame = Time.frameCount;
                until = 0;
                waitingFor = null;
                switch (routine.Current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.done)
                            continue;
                        waitingFor = other;
                        return;
                    case WaitForSeconds wait:
                        until = Time.clock + wait.seconds - 1e-6;
                        return;
                    default:
                        return;
                }
            }
            done = true;
        }

        /// <summary>Resumes what waits; stops the coroutines of destroyed or inactive objects.</summary>
        internal static void Tick()
        {
            foreach (var c in running.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                else if (!c.done && Time.frameCount > c.frame && Time.clock >= c.until && (c.waitingFor == null || c.waitingFor.done))
                    c.Run();
            }
            running.RemoveAll(c => c.done);
        }
    }
}
