// Stand-in for DOTween's core (DG.Tweening Tween/Tweener/Sequence, DOTween.To/Sequence): tweens advance with the stand-in player loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InQuad, OutQuad, OutSine, OutCubic, OutCirc, InOutCirc, OutBack, OutExpo }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        public TweenCallback onComplete, onUpdate, onStepComplete;
        internal float duration, elapsed, lastLocal = -1f;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true, started, nested, completeFired;

        // Captures start values; false when the target is gone.
        internal abstract bool Startup();
        // Sets the target at eased fraction e of one loop; false when the target was destroyed.
        internal abstract bool Render(float e);

        internal float FullDuration => duration * Math.Max(loops, 1);

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && loops > 0)
            {
                if (!started) { started = true; Startup(); }
                RenderLoop(loops - 1, duration);
                onComplete?.Invoke();
            }
            active = false;
        }

        bool RenderLoop(int loop, float t)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = duration - t;
            float e = duration > 0f ? Easing.Eval(ease, Mathf.Clamp01(t / duration)) : 1f;
            return Render(e);
        }

        // Top-level advance by dt seconds of game time.
        internal void Advance(float dt)
        {
            if (!started)
            {
                started = true;
                if (!Startup()) { active = false; return; }
            }
            elapsed += dt;
            int reached = duration > 0f ? (int)(elapsed / duration) : completedLoops + 1;
            while (completedLoops < reached)
            {
                if (!RenderLoop(completedLoops, duration)) { active = false; return; }
                completedLoops++;
                if (completedLoops == loops)
                {
                    onUpdate?.Invoke();
                    onStepComplete?.Invoke();
                    active = false;
                    onComplete?.Invoke();
                    return;
                }
                onStepComplete?.Invoke();
                if (!active) return;
                lastLocal = -1f;
            }
            if (!RenderLoop(completedLoops, elapsed - completedLoops * duration)) { active = false; return; }
            onUpdate?.Invoke();
        }

        // Nested in a sequence: go to time lt (0..FullDuration) of this tween; false when its target was destroyed.
        internal bool Goto(float lt)
        {
            if (!started) { started = true; if (!Startup()) return false; }
            if (lt == lastLocal) return true;
            lastLocal = lt;
            int loop = duration > 0f ? Math.Min((int)(lt / duration), Math.Max(loops, 1) - 1) : 0;
            if (!RenderLoop(loop, Math.Min(lt - loop * duration, duration))) return false;
            onUpdate?.Invoke();
            if (lt >= FullDuration && !completeFired) { completeFired = true; onComplete?.Invoke(); }
            else if (lt < FullDuration) completeFired = false;
            return true;
        }
    }

    // The settings, chainable on Tweener and Sequence alike.
    public abstract class Tween<T> : Tween where T : Tween<T>
    {
        public T SetEase(Ease ease) { this.ease = ease; return (T)this; }
        public T SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops == 0 ? 1 : loops;
            this.loopType = loopType;
            return (T)this;
        }
        public T OnComplete(TweenCallback action) { onComplete = action; return (T)this; }
        public T OnUpdate(TweenCallback action) { onUpdate = action; return (T)this; }
    }

    public class Tweener : Tween<Tweener>
    {
        readonly UnityEngine.Object target;
        readonly Action startup;
        readonly Action<float> set;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> set)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.set = set;
            DOTween.Register(this);
        }

        bool TargetGone => (object)target != null && target == null;

        internal override bool Startup()
        {
            if (TargetGone) return false;
            startup?.Invoke();
            return true;
        }

        internal override bool Render(float e)
        {
            if (TargetGone) return false;
            set(e);
            return true;
        }
    }

    public class Sequence : Tween<Sequence>
    {
        readonly List<(Tween tween, float start)> children = new List<(Tween, float)>();
        readonly List<(TweenCallback cb, float at)> callbacks = new List<(TweenCallback, float)>();
        float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
            duration = 0f;
            DOTween.Register(this);
        }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(lastStart, t); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { callbacks.Add((callback, duration)); return this; }

        Sequence Insert(float at, Tween t)
        {
            t.nested = true;
            children.Add((t, at));
            lastStart = at;
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override bool Startup() { return true; }

        internal override bool Render(float e)
        {
            float st = e * duration, prev = lastLocal;
            // Children not reached yet go back to their start (latest first), then reached ones play forward in order.
            for (int i = children.Count - 1; i >= 0; i--)
                if (children[i].start > st && children[i].tween.started && !children[i].tween.Goto(0f)) return false;
            foreach (var (tween, start) in children)
                if (start <= st && !tween.Goto(Math.Min(st - start, tween.FullDuration))) return false;
            foreach (var (cb, at) in callbacks)
                if (at > prev && at <= st) cb?.Invoke();
            lastLocal = st;
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        internal static void Register(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                UnityStandIn.Player.FrameHooks.Add(Tick);
            }
            running.Add(t);
        }

        static void Tick(float dt)
        {
            foreach (var t in running.ToArray())
                if (t.active && !t.nested) t.Advance(dt * Time.timeScale);
            running.RemoveAll(t => !t.active || t.nested);
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(null, duration, () => from = getter(), e => setter(from + (endValue - from) * e));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return new Tweener(null, duration, () => from = getter(), e => setter((int)Math.Floor(from + (endValue - from) * e)));
        }
    }

    static class Easing
    {
        internal static float Eval(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return 1f - (1f - x) * (1f - x);
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.OutCubic: return 1f - (1f - x) * (1f - x) * (1f - x);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc:
                    return x < 0.5f ? (float)(1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (float)(Math.Sqrt(1 - (2 - 2 * x) * (2 - 2 * x)) + 1) / 2;
                case Ease.OutBack:
                    const float c1 = 1.70158f;
                    return 1f + (c1 + 1f) * (x - 1) * (x - 1) * (x - 1) + c1 * (x - 1) * (x - 1);
                case Ease.OutExpo: return x >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * x);
                default: return x;
            }
        }
    }
}
