// Stand-in for DOTween: an image's alpha fades over game time, then its completion call runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InCirc
    }

    public class Tweener
    {
        internal Image target;
        internal float from;
        internal float to;
        internal float duration;
        internal float elapsed;
        /// <summary>
        /// A tween that never gets SetEase eases linearly here, because the default is Linear;
        /// DOTween's own default ease is OutQuad.
        /// </summary>
        internal Ease ease;
        internal Action onComplete;

        public Tweener SetEase(Ease value)
        {
            ease = value;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// Moves the alpha on by this frame's time; true once it has arrived.
        /// </summary>
        internal bool Tick()
        {
            elapsed += Time.deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            float eased = ease == Ease.InCirc ? 1 - (float)Math.Sqrt(1 - t * t) : t;
            Color color = target.color;
            color.a = from + (to - from) * eased;
            target.color = color;
            return t >= 1;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            Tweener tween = new Tweener { target = target, from = target.color.a, to = endValue, duration = duration };
            TweenRunner.Add(tween);
            return tween;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner runner;
        private readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (runner == null)
            {
                GameObject holder = new GameObject("[DOTween]");
                DontDestroyOnLoad(holder);
                runner = holder.AddComponent<TweenRunner>();
            }
            runner.tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                }
                else if (tween.Tick())
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }
}
