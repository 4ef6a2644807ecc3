// Stand-in for DOTween (DG.Tweening): scale tweens that advance with the frames in game time;
// DOKill stops them without completing; a destroyed target's tween dies.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack }

    public class Tween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        internal Transform target;
        internal Func<float, Vector3> scaleAt;
        Func<Transform, Func<float, Vector3>> from;
        float duration, delay, elapsed;
        Action onStart, onComplete;

        static Tween() { Engine.Ticks += Tick; }

        internal Tween(Transform target, float duration, Func<Transform, Func<float, Vector3>> from)
        {
            this.target = target; this.duration = duration; this.from = from;
            tweens.Add(this);
        }

        public Tween SetEase(Ease ease) { return this; }
        public Tween SetDelay(float seconds) { delay = seconds; return this; }
        public Tween OnStart(Action action) { onStart = action; return this; }
        public Tween OnComplete(Action action) { onComplete = action; return this; }

        internal static int Kill(Transform target)
        {
            return tweens.RemoveAll(t => t.target == target);
        }

        static void Tick()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                if (t.target.destroyed) { tweens.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                if (t.elapsed < t.delay) continue;
                if (t.scaleAt == null) { t.scaleAt = t.from(t.target); t.onStart?.Invoke(); }
                float p = Math.Min(1f, (t.elapsed - t.delay) / t.duration);
                t.target.localScale = t.scaleAt(p);
                if (p < 1f) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Func<float, Vector3> Lerp(Vector3 a, Vector3 b) { return p => a + (b - a) * p; }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, t => Lerp(t.localScale, Vector3.one * endValue));
        }

        public static Tween DOScaleX(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, t => Lerp(t.localScale, new Vector3(endValue, t.localScale.y, t.localScale.z)));
        }

        public static Tween DOScaleY(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, t => Lerp(t.localScale, new Vector3(t.localScale.x, endValue, t.localScale.z)));
        }

        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration)
        {
            return new Tween(target, duration, t => { Vector3 start = t.localScale; return p => start + punch * (float)(Math.Sin(Math.PI * p) * (1 - p)); });
        }

        public static int DOKill(this Transform target, bool complete = false) { return Tween.Kill(target); }
    }
}
