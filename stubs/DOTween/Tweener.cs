// Stand-in for DOTween's Tweener: a delay, then one value eased from its start to its end value.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these six eases exist in this stub; real DOTween has many more.
    /// </summary>
    public enum Ease { Linear, OutQuad, InBack, OutBack, OutBounce, OutExpo }

    public class Tweener
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> startup;   // reads the start value, returns the setter
        Action<float> apply;                   // sets the value at an eased fraction (1 = end value)
        float delay, elapsed;
        Ease ease = Ease.OutQuad;
        TweenCallback onStart, onComplete;
        internal bool killed;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener OnStart(TweenCallback action) { onStart = action; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal void Step(float dt)
        {
            // A destroyed target ends the tween here with no OnComplete; real DOTween does so only
            // in safe mode.
            if (!target) { killed = true; return; }
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
            }
            if (apply == null)
            {
                apply = startup();
                if (onStart != null) onStart();
                if (killed) return;
            }
            elapsed += dt;
            if (elapsed < duration) { apply(Evaluate(ease, elapsed / duration)); return; }
            apply(1);
            killed = true;
            if (onComplete != null) onComplete();
        }

        internal static float Lerp(float from, float to, float e) { return from * (1 - e) + to * e; }

        const float Overshoot = 1.70158f;

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((Overshoot + 1) * t - Overshoot);
                case Ease.OutBack: t -= 1; return t * t * ((Overshoot + 1) * t + Overshoot) + 1;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                default: return -t * (t - 2);
            }
        }
    }
}
