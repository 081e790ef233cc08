// Stand-in for the DOTween tweening library: tweens that move their target every frame on the engine's Time.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, InOutSine, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal System.Action start;
        internal System.Action<float> set;
        internal float duration, delay, time;
        internal int loops = 1;
        internal LoopType loopType;
        /// <summary>
        /// A tween with no SetEase runs linear here, while DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease;
        internal bool independent, autoKill = true, paused, started, complete, killed;
        internal TweenCallback onComplete;

        public void Pause() { paused = true; }
        public void Kill() { killed = true; }

        // Advances by dt; false once the tween is to be dropped.
        internal bool Step(float dt)
        {
            if (target == null || killed) return false;
            if (paused || complete) return true;
            if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
            if (!started) { started = true; start(); }
            time += dt;
            int loop = duration > 0 ? (int)(time / duration) : loops;
            float p = duration > 0 ? time / duration - loop : 1;
            if (loops >= 0 && loop >= loops) { complete = true; loop = loops - 1; p = 1; }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            set(Eval(p));
            if (!complete) return true;
            if (onComplete != null) onComplete();
            return !autoKill;
        }

        float Eval(float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.OutBack: t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1;
                default: return t;
            }
        }
    }

    public class Tweener : Tween { }

    // Hidden object whose Update advances every live tween.
    class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner runner;
        static readonly List<Tween> live = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, float duration, System.Action start, System.Action<float> set)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            var t = new Tweener { target = target, duration = duration, start = start, set = set };
            live.Add(t);
            return t;
        }

        void Update()
        {
            foreach (var t in live.ToArray())
                if (!t.Step(t.independent ? Time.unscaledDeltaTime : Time.deltaTime)) live.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 s = default, d = default;
            return DOTweenRunner.Add(t, duration, () =>
            {
                s = t.localEulerAngles;
                d = endValue - s;
                d = new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
            }, p => t.localEulerAngles = s + d * p);
        }

        // Shortest turn for an angle difference, in (-180, 180].
        static float Wrap(float a) { return ((a % 360) + 540) % 360 - 180; }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 s = default;
            return DOTweenRunner.Add(t, duration, () => s = t.localScale, p => t.localScale = Vector3.LerpUnclamped(s, endValue, p));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            float s = 0;
            return DOTweenRunner.Add(t, duration, () => s = t.localPosition.x, p =>
            {
                var v = t.localPosition;
                v.x = Mathf.LerpUnclamped(s, endValue, p);
                t.localPosition = v;
            });
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            float s = 0;
            return DOTweenRunner.Add(image, duration, () => s = image.color.a, p =>
            {
                var c = image.color;
                c.a = Mathf.LerpUnclamped(s, endValue, p);
                image.color = c;
            });
        }

        // Random offsets up to strength, vibrato per second, fading out if asked, ending back at the start rotation.
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Vector3 s = default;
            int n = Mathf.Max(2, (int)(vibrato * duration));
            var pts = new Vector3[n + 1];
            return DOTweenRunner.Add(t, duration, () =>
            {
                s = t.localEulerAngles;
                for (int i = 1; i < n; i++)
                {
                    float k = fadeOut ? 1 - (float)i / n : 1;
                    // The randomness argument is ignored here, and each axis is drawn on its own
                    // within strength. DOTween uses randomness to vary the shake's direction.
                    pts[i] = new Vector3(Random.Range(-1f, 1f) * strength.x, Random.Range(-1f, 1f) * strength.y, Random.Range(-1f, 1f) * strength.z) * k;
                }
            }, p =>
            {
                float f = p * n;
                int i = Mathf.Min((int)f, n - 1);
                t.localEulerAngles = s + Vector3.LerpUnclamped(pts[i], pts[i + 1], f - i);
            });
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
