// Stand-in for DOTween (DG.Tweening): local-move tweens, advanced each frame from a hidden object
// of its own, and paused, resumed or looked up by id.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal Transform target;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal object id;
        internal bool paused;

        public Tween SetId(object id)
        {
            this.id = id;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => DOTween.Add(new Tween { target = target, from = target.localPosition, to = endValue, duration = duration });
    }

    public static class DOTween
    {
        static TweenRunner runner;

        internal static Tween Add(Tween tween)
        {
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            runner.tweens.Add(tween);
            return tween;
        }

        static List<Tween> WithId(object id) => runner == null ? new List<Tween>() : runner.tweens.FindAll(t => Equals(t.id, id));

        /// <summary>True while a tween with this id is alive (not complete), paused or not.</summary>
        public static bool IsTweening(object id) => WithId(id).Count > 0;
        public static void Pause(object id) => WithId(id).ForEach(t => t.paused = true);
        public static void Play(object id) => WithId(id).ForEach(t => t.paused = false);
    }

    class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.paused) continue;
                t.elapsed += Time.deltaTime;
                if (t.target != null) t.target.localPosition = t.from + (t.to - t.from) * Math.Min(1, t.elapsed / t.duration);
                if (t.target == null || t.elapsed >= t.duration) tweens.Remove(t);
            }
        }
    }
}
