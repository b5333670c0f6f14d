// Replacement for DOTween (DG.Tweening): the tweens that the scripts start, run over their duration
// as frames pass by a behaviour of its own that it creates on first use.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            TweenRunner.Add(duration, t => target.localScale = Lerp(from, endValue, t));
        }

        public static void DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            TweenRunner.Add(duration, t => target.position = Lerp(from, endValue, t));
        }

        // Types endValue in over the old text: after the fraction t, its first t of characters.
        public static void DOText(this TextMeshProUGUI target, string endValue, float duration)
        {
            string from = target.text;
            TweenRunner.Add(duration, t =>
            {
                int typed = (int)(endValue.Length * t);
                target.text = endValue.Substring(0, typed) + (from.Length > typed ? from.Substring(typed) : "");
            });
        }

        static Vector3 Lerp(Vector3 from, Vector3 to, float t) => t < 1 ? from + (to - from) * t : to;
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Func<float, bool>> tweens = new List<Func<float, bool>>();//每帧推进,结束时返回true

        internal static void Add(float duration, Action<float> apply)
        {
            instance ??= new GameObject("[DOTween]").AddComponent<TweenRunner>();
            float elapsed = 0;
            instance.tweens.Add(deltaTime =>
            {
                elapsed += deltaTime;
                apply(Math.Min(1, elapsed / duration));
                return elapsed >= duration;
            });
        }

        // Older tweens first, so that a newer one on the same target wins.
        void Update()
        {
            foreach (Func<float, bool> tween in tweens.ToArray())
            {
                if (tween(Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
