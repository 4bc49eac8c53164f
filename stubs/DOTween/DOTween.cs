// Stand-in for the DOTween package: the tweens, sequences, eases and callbacks the scripts use, moved each frame by a hidden object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutBack, InBack }

    public abstract class Tween
    {
        internal TweenCallback onComplete;
        internal bool detached;

        internal virtual bool Dead { get { return false; } }

        // Returns the time left over once finished, or a negative value while running.
        protected abstract float Step(float dt);

        internal float Advance(float dt)
        {
            float left = Step(dt);
            if (left >= 0f && onComplete != null)
            {
                onComplete();
            }
            return left;
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly bool hasTarget;
        readonly float duration;
        readonly Func<Action<float>> start;
        Action<float> apply;
        float elapsed;
        /// <summary>
        /// With no SetEase call, the ease stays Linear in this stub, whereas DOTween's default ease
        /// is OutQuad.
        /// </summary>
        internal Ease ease;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> start)
        {
            this.target = target;
            hasTarget = target != null;
            this.duration = duration;
            this.start = start;
        }

        internal override bool Dead { get { return hasTarget && target == null; } }

        protected override float Step(float dt)
        {
            if (apply == null)
            {
                apply = start();
            }
            elapsed += dt;
            if (elapsed >= duration)
            {
                apply(1f);
                return elapsed - duration;
            }
            apply(Eval(elapsed / duration));
            return -1f;
        }

        float Eval(float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            float u = t - 1f;
            switch (ease)
            {
                case Ease.OutBack: return 1f + c3 * u * u * u + c1 * u * u;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                default: return t;
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int index;

        internal override bool Dead { get { return index < items.Count && items[index].Dead; } }

        protected override float Step(float dt)
        {
            while (index < items.Count)
            {
                if (items[index].Dead)
                {
                    return -1f;
                }
                dt = items[index].Advance(dt);
                if (dt < 0f)
                {
                    return -1f;
                }
                index++;
            }
            return dt;
        }

        public Sequence Append(Tween t)
        {
            t.detached = true;
            items.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            items.Add(new Tweener(null, interval, () => k => { }));
            return this;
        }
    }

    public static class DOTween
    {
        static DOTweenComponent driver;
        static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (driver == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.detached)
                {
                    continue;
                }
                if (t.Dead || t.Advance(dt) >= 0f)
                {
                    t.detached = true;
                }
            }
            tweens.RemoveAll(t => t.detached);
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // In this stub, SetEase on a Sequence changes nothing, unlike DOTween, which eases a
            // whole Sequence.
            Tweener tweener = t as Tweener;
            if (tweener != null)
            {
                tweener.ease = ease;
            }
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
        static Vector3 Lerp(Vector3 a, Vector3 b, float k)
        {
            return k == 1f ? b : a + (b - a) * k;
        }

        static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> start)
        {
            return DOTween.Add(new Tweener(target, duration, start));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return To(t, duration, () =>
            {
                Vector3 from = t.localScale;
                return k => t.localScale = Lerp(from, new Vector3(endValue, endValue, endValue), k);
            });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, duration, () =>
            {
                Vector3 from = t.localPosition;
                return k => t.localPosition = Lerp(from, endValue, k);
            });
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, duration, () =>
            {
                Quaternion from = t.rotation, to = Quaternion.Euler(endValue);
                return k => t.rotation = k == 1f ? to : Quaternion.Lerp(from, to, k);
            });
        }

        public static Tweener DOShakeRotation(this Transform t, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            return To(t, duration, () =>
            {
                Quaternion from = t.localRotation;
                return k =>
                {
                    // This stub ignores randomness and shakes by a sine that is the same on all
                    // three axes, unlike DOTween, whose shake uses random directions.
                    float angle = strength * (fadeOut ? 1f - k : 1f) * Mathf.Sin(k * vibrato * Mathf.PI);
                    t.localRotation = k == 1f ? from : from * Quaternion.Euler(angle, angle, angle);
                };
            });
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
        {
            return To(t, duration, () =>
            {
                Vector2 from = t.anchoredPosition;
                return k => t.anchoredPosition = k == 1f ? endValue : from + (endValue - from) * k;
            });
        }

        public static Tweener DOFade(this Text t, float endValue, float duration)
        {
            return Fade(t, () => t.color, c => t.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Image t, float endValue, float duration)
        {
            return Fade(t, () => t.color, c => t.color = c, endValue, duration);
        }

        static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            return To(target, duration, () =>
            {
                float from = get().a;
                return k =>
                {
                    Color c = get();
                    c.a = k == 1f ? endValue : from + (endValue - from) * k;
                    set(c);
                };
            });
        }
    }
}
