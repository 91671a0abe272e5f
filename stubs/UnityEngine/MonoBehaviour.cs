// Stand-in for Unity's UnityEngine.Behaviour, MonoBehaviour, coroutines and yield instructions (engine not available here).
// The stand-in player (UnityStandIn.Player) sends the messages and resumes the coroutines each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                if (this is MonoBehaviour mb && !destroyed)
                    Player.EnabledChanged(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Player.coroutines)
                if (c.owner == this)
                    c.done = true;
        }

        // Calls the method by name after time seconds of game time.
        public void Invoke(string methodName, float time)
        {
            Player.invokes.Add((this, methodName, Player.time + time));
        }
    }

    public class YieldInstruction
    {
    }

    // Steps its enumerator and the enumerators it yields, one stack per coroutine.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> wait;
        internal bool endOfFrame, done;
        internal int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Resume()
        {
            wait = null;
            endOfFrame = false;
            frame = Player.frame;
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Player.LogException(e);
                    break;
                }
                if (done)
                    return;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        float until = Player.time + w.seconds;
                        wait = () => Player.time >= until;
                        return;
                    case WaitForEndOfFrame _:
                        endOfFrame = true;
                        return;
                    case Coroutine other:
                        wait = () => other.done;
                        return;
                    case AsyncOperation op:
                        wait = () => op.isDone;
                        return;
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
            done = true;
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

    // Yielded as a nested enumerator: the coroutine waits a frame at a time while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Clock.realtime + time;
        }

        public override bool keepWaiting => Clock.realtime < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    // A scene load in progress: progress stops at 0.9 until allowSceneActivation, then the scene loads.
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal bool sync;

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }
}
