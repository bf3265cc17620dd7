// Stand-in for DOTween (DG.Tweening): tweens and sequences that run over game time (linear, whatever the ease)
// and then fire their callbacks; DOTweenAnimation components only keep their play state.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutExpo }
    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();
    public delegate void DOSetter<T>(T value);

    public abstract class Tween
    {
        internal object target;
        internal float delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool killed, isSequenced;
        internal TweenCallback onComplete;
        internal abstract float duration { get; }
        internal abstract void apply(float time);

        // Moves the tween to this time of one loop; true when every loop is done.
        internal bool goTo(float time)
        {
            float d = duration;
            int loop = d <= 0f ? 0 : (int)(time / d);
            bool done = loops >= 0 && (d <= 0f || loop >= loops);
            float t = done ? d : time - loop * d;
            if (loopType == LoopType.Yoyo && !done && loop % 2 == 1) t = d - t;
            else if (loopType == LoopType.Yoyo && done && loops % 2 == 0) t = 0f;
            apply(t);
            return done;
        }
    }

    public class Tweener : Tween
    {
        readonly float length;
        readonly Action<float> setter;
        internal Tweener(float length, Action<float> setter) { this.length = length; this.setter = setter; }
        internal override float duration { get { return length; } }
        internal override void apply(float time) { setter(length <= 0f ? 1f : time / length); }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float end, lastStart;
        internal override float duration { get { return end; } }
        internal override void apply(float time)
        {
            foreach (KeyValuePair<float, Tween> item in items)
                if (time >= item.Key) item.Value.goTo(time - item.Key);
        }
        public Sequence Append(Tween t) { return Insert(end, t); }
        public Sequence Join(Tween t) { return Insert(lastStart, t); }
        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.running.Remove(t);
            t.isSequenced = true;
            items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            lastStart = atPosition;
            end = Math.Max(end, atPosition + t.delay + t.duration);
            return this;
        }
        public Sequence AppendInterval(float interval) { end += interval; return this; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static DOTween() { Engine.frameTick += tick; }

        internal static T start<T>(T t, object target) where T : Tween
        {
            t.target = target;
            running.Add(t);
            return t;
        }

        static void tick(float deltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.killed || (t.target is UnityEngine.Object o && o == null)) { running.Remove(t); continue; }
                t.elapsed += deltaTime;
                if (t.elapsed < t.delay) continue;
                bool done;
                try { done = t.goTo(t.elapsed - t.delay); }
                catch (Exception) { done = true; t.onComplete = null; }
                if (!done) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        public static Sequence Sequence() { return start(new Sequence(), null); }
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return start(new Tweener(duration, k => setter(startValue + (endValue - startValue) * k)), setter);
        }

        internal static void kill(object target)
        {
            foreach (Tween t in running.ToArray())
                if (t.target == target) { t.killed = true; running.Remove(t); }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Play(this Tween t) { }
        public static void Kill(this Tween t, bool complete)
        {
            if (t == null) return;
            t.killed = true;
            DOTween.running.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static Color lerp(Color a, Color b, float k)
        {
            return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.start(new Tweener(duration, k => target.localScale = Vector3.Lerp(from, endValue, k)), target);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.eulerAngles;
            return DOTween.start(new Tweener(duration, k => target.eulerAngles = Vector3.Lerp(from, endValue, k)), target);
        }
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 from = target.eulerAngles;
            return DOTween.start(new Tweener(duration, k => target.eulerAngles = k >= 1f ? from : from + punch * (1f - k)), target);
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localPosition;
            return DOTween.start(new Tweener(duration, k => target.localPosition = Vector3.Lerp(from, endValue, k)), target);
        }
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = target.color;
            return DOTween.start(new Tweener(duration, k => target.color = lerp(from, endValue, k)), target);
        }
        public static void DOKill(this Component target) { DOTween.kill(target); }
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public bool isPlaying { get; private set; }
        public void DOPlay() { isPlaying = true; }
        public void DOPause() { isPlaying = false; }
        public void DORewind() { isPlaying = false; }
    }
}
