// Stand-in for DOTween's shortcut extensions: DOFade, DOMoveX, DOScaleX and DOScale.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Float(target, duration, endValue, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, duration, endValue, () => target.alpha, a => target.alpha = a);
        }

        /// <summary>
        /// Real DOTween's DOMoveX also takes an optional snapping flag, which this stub lacks.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, duration, endValue, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; });
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Float(target, duration, endValue, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return e => target.localScale = new Vector3(Tweener.Lerp(from.x, endValue.x, e),
                    Tweener.Lerp(from.y, endValue.y, e), Tweener.Lerp(from.z, endValue.z, e));
            }));
        }

        // One float, read when the delay ends and eased to its end value.
        static Tweener Float(UnityEngine.Object target, float duration, float endValue, Func<float> get, Action<float> set)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float from = get();
                return e => set(Tweener.Lerp(from, endValue, e));
            }));
        }
    }
}
