// Stand-in for DOTween's DOTween class: Init, Clear, and the runner that advances every tween.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    /// What Init returns; capacities mean nothing here, the tween list grows as needed.
    public class DOTweenInit
    {
        public DOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
    }

    public static class DOTween
    {
        internal static List<Tweener> tweens = new List<Tweener>();
        static DOTweenRunner runner;

        /// Creates the runner object, again if the old one was destroyed.
        public static DOTweenInit Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            EnsureRunner();
            return new DOTweenInit();
        }

        /// Kills every tween; none of their callbacks fire.
        public static void Clear()
        {
            foreach (Tweener t in tweens) t.killed = true;
            tweens.Clear();
        }

        internal static Tweener Add(Tweener t)
        {
            EnsureRunner();
            tweens.Add(t);
            return t;
        }

        static void EnsureRunner()
        {
            if (runner) return;
            var go = new GameObject("[DOTween]");
            runner = go.AddComponent<DOTweenRunner>();
            Object.DontDestroyOnLoad(go);
        }
    }

    /// Advances the tweens that exist at the start of its Update; tweens created by callbacks wait
    /// for the next one.
    internal class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (Tweener t in DOTween.tweens.ToArray())
                if (!t.killed) t.Step(Time.deltaTime);
            DOTween.tweens.RemoveAll(t => t.killed);
        }
    }
}
