// Stand-in for DOTween's shortcut extensions: DOFade, DOMoveX, DOScaleX and DOScale.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return e => { Color c = target.color; c.a = Tweener.Lerp(from, endValue, e); target.color = c; };
            }));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return e => target.alpha = Tweener.Lerp(from, endValue, e);
            }));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float from = target.position.x;
                return e => { Vector3 p = target.position; p.x = Tweener.Lerp(from, endValue, e); target.position = p; };
            }));
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float from = target.localScale.x;
                return e => { Vector3 s = target.localScale; s.x = Tweener.Lerp(from, endValue, e); target.localScale = s; };
            }));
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
    }
}
