// Stand-in for DOTween's transform shortcuts. Each tween moves its value from where it is to its
// end over the given seconds of game time, advanced each frame by a script on a hidden object
// that is made again after a scene reload; a tween whose transform is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOScale(this Transform target, float endValue, float duration)
        {
            var from = target.localScale;
            Tweens.Add(target, duration, k => target.localScale = from + (Vector3.one * endValue - from) * k);
        }

        public static void DOMoveY(this Transform target, float endValue, float duration)
        {
            var from = target.position.y;
            Tweens.Add(target, duration, k => target.position = new Vector3(target.position.x, from + (endValue - from) * k, target.position.z));
        }

        // Random offsets that fade out; it ends where it began.
        public static void DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            var from = target.localPosition;
            Tweens.Add(target, duration, k => target.localPosition = from + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * (strength * (1 - k)));
        }
    }

    class Tweens : MonoBehaviour
    {
        class Tween
        {
            public Transform target;
            public float duration, elapsed;
            public Action<float> apply;
        }

        static Tweens runner;
        readonly List<Tween> running = new List<Tween>();

        internal static void Add(Transform target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                runner = new GameObject("DOTween").AddComponent<Tweens>();
            }
            runner.running.Add(new Tween { target = target, duration = duration, apply = apply });
        }

        void Update()
        {
            foreach (var tween in running.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                var k = Math.Min(1f, tween.elapsed / tween.duration);
                if (tween.target != null)
                {
                    tween.apply(k);
                }
                if (k >= 1 || tween.target == null)
                {
                    running.Remove(tween);
                }
            }
        }
    }
}
