// Stand-in for DOTween's shortcut extensions (DOMove, DOJump, DOFade ...) on Transform, CanvasGroup and UI graphics.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }
        static float Lerp(float a, float b, float e) { return a + (b - a) * e; }
        static float Delta(float a, float b) { float d = (b - a) % 360f; return d > 180f ? d - 360f : d < -180f ? d + 360f : d; }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.position, e => t.position = Lerp(from, endValue, e));
        }

        // Moves the position, or the local position, along one axis (Vector3.right or Vector3.up) to endValue.
        static Tweener MoveAxis(Transform t, Vector3 axis, bool local, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(t, duration, () => from = Vector3.Dot(local ? t.localPosition : t.position, axis), e =>
            {
                Vector3 p = local ? t.localPosition : t.position;
                p += axis * (Lerp(from, endValue, e) - Vector3.Dot(p, axis));
                if (local) t.localPosition = p; else t.position = p;
            });
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) => MoveAxis(t, Vector3.up, false, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) => MoveAxis(t, Vector3.right, true, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) => MoveAxis(t, Vector3.up, true, endValue, duration);

        // Moves by an offset, adding only the change since the last frame, so several blendable tweens can share a target.
        static Tweener MoveBy(Transform t, Vector3 byValue, bool local, float duration)
        {
            Vector3 done = Vector3.zero;
            return new Tweener(t, duration, () => done = Vector3.zero, e =>
            {
                var to = byValue * e;
                if (local) t.localPosition += to - done; else t.position += to - done;
                done = to;
            });
        }

        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration) => MoveBy(t, byValue, false, duration);

        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration) => MoveBy(t, byValue, true, duration);

        // Straight line to endValue with numJumps arcs of height jumpPower on the way.
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 from = default;
            var tween = new Tweener(t, duration, () => from = t.position, e =>
            {
                var p = Lerp(from, endValue, e);
                float f = e * Math.Max(numJumps, 1);
                f -= (float)Math.Floor(f);
                if (e < 1f) p.y += jumpPower * 4f * f * (1f - f);
                t.position = p;
            });
            // Real DOTween's DOJump returns a Sequence. This stub returns a single Tweener with
            // its ease forced to Linear, so calling SetEase on the result replaces that Linear
            // ease.
            return tween.SetEase(Ease.Linear);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default, to = endValue;
            return new Tweener(t, duration, () =>
            {
                from = t.localEulerAngles;
                if (mode == RotateMode.Fast)
                    to = from + new Vector3(Delta(from.x, endValue.x), Delta(from.y, endValue.y), Delta(from.z, endValue.z));
            }, e => t.localEulerAngles = Lerp(from, to, e));
        }

        // Shakes the scale around its start with a decaying wobble, ending at the start scale.
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1f, int vibrato = 10)
        {
            Vector3 from = default, dir = default;
            int shakes = Math.Max(2, (int)(vibrato * duration));
            var tween = new Tweener(t, duration, () =>
            {
                from = t.localScale;
                dir = new Vector3((float)random.NextDouble() * 2f - 1f, (float)random.NextDouble() * 2f - 1f, 0f).normalized;
            }, e => t.localScale = from + dir * (strength * (1f - e) * (float)Math.Sin(e * shakes * Math.PI)));
            return tween.SetEase(Ease.Linear);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.alpha, e => target.alpha = Lerp(from, endValue, e));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a, e =>
            {
                var c = target.color;
                c.a = Lerp(from, endValue, e);
                target.color = c;
            });
        }
    }
}
