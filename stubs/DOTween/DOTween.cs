// Tween stand-in (replaces DOTween): the frame-loop runner, DOTween/DOVirtual factories, settings and shortcut extensions.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static DOTweenComponent Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("[DOTween]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<DOTweenComponent>();
                }
                return instance;
            }
        }

        internal void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                try
                {
                    tween.Advance(Time.deltaTime);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    tween.Kill();
                }
            }
            tweens.RemoveAll(t => t.killed || t.inSequence);
        }
    }
}

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return ShortcutExtensions.Make(null, duration, getter, setter, endValue, (a, b, p) => a + (b - a) * p);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new Tweener(null, duration, () => p => onVirtualUpdate(from + (to - from) * p));
        }
    }

    /// <summary>As DOTween's: killing a null tween does nothing.</summary>
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t?.KillTween(complete);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// The ease is only stored and nothing reads it, so every tween here moves linearly.
        /// DOTween shapes progress with the ease, which is OutQuad by default.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>
        /// Amplitude and period are ignored as well. DOTween uses them as the overshoot and period
        /// of back and elastic eases.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        private static readonly System.Random Random = new System.Random();

        internal static Tweener Make<T>(UnityEngine.Object target, float duration, Func<T> getter, Action<T> setter, T endValue, Func<T, T, float, T> lerp)
        {
            return new Tweener(target, duration, () =>
            {
                var start = getter();
                return p => setter(p >= 1f ? endValue : lerp(start, endValue, p));
            });
        }

        private static Tweener Float(UnityEngine.Object target, float duration, Func<float> getter, Action<float> setter, float endValue)
        {
            return Make(target, duration, getter, setter, endValue, (a, b, p) => a + (b - a) * p);
        }

        private static Tweener Vec2(UnityEngine.Object target, float duration, Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue)
        {
            return Make(target, duration, getter, setter, endValue, (a, b, p) => a + (b - a) * p);
        }

        private static Tweener Vec3(UnityEngine.Object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
        {
            return Make(target, duration, getter, setter, endValue, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, duration, () => target.alpha, x => target.alpha = x, endValue);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Float(target, duration, () => target.color.a, x => target.color = new Color(target.color.r, target.color.g, target.color.b, x), endValue);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Float(target, duration, () => target.color.a, x => target.color = new Color(target.color.r, target.color.g, target.color.b, x), endValue);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Make(target, duration, () => target.color, x => target.color = x, endValue, Color.Lerp);
        }

        /// <summary>
        /// Snapping is ignored here and in the other move and anchor shortcuts. DOTween rounds the
        /// tweened values to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Vec2(target, duration, () => target.sizeDelta, x => target.sizeDelta = x, endValue);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Vec2(target, duration, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec3(target, duration, () => target.localPosition, x => target.localPosition = x, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec3(target, duration, () => target.localScale, x => target.localScale = x, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Euler angles are interpolated component by component. For example, going from 350 to 10
        /// degrees turns 340 degrees the long way round. DOTween's default rotate mode takes the
        /// shortest route instead.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Vec3(target, duration, () => target.eulerAngles, x => target.eulerAngles = x, endValue);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Vec3(target, duration, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue);
        }

        /// <summary>
        /// Vibrato, randomness and snapping are ignored. Each frame picks a new uniform offset in
        /// every axis, scaled by strength and, with fadeOut, by one minus progress, and the shake
        /// ends back at the start position. DOTween uses vibrato and randomness to shape the shake.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.localPosition;
                return p =>
                {
                    var fade = fadeOut ? 1f - p : 1f;
                    target.localPosition = p >= 1f ? start : start + new Vector3(strength.x * Shake(), strength.y * Shake(), strength.z * Shake()) * fade;
                };
            });
        }

        private static float Shake()
        {
            return (float)(Random.NextDouble() * 2.0 - 1.0);
        }
    }
}
