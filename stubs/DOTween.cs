// Stand-in for the DG.Tweening (DOTween) plug-in: a small working tween of a transform's scale,
// moved on frame by frame by a hidden object's Update, as the plug-in does.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Moves a transform's scale from its value at the start by a change over a duration.
    /// </summary>
    public class Tween
    {
        internal Transform target;
        Vector3 from;
        Vector3 change;
        float duration;
        float elapsed;
        int loops = 1;
        int loopsDone;
        LoopType loopType;
        bool blendable;
        Vector3 applied;
        internal bool unscaled;
        internal bool killed;

        internal Tween(Transform target, Vector3 change, float duration, bool blendable)
        {
            this.target = target;
            this.from = target.localScale;
            this.change = change;
            this.duration = duration;
            this.blendable = blendable;
            TweenRunner.Add(this);
        }

        /// <summary>
        /// -1 loops for ever.
        /// </summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        /// <summary>
        /// True runs the tween on unscaled time, so it moves while the game is paused.
        /// </summary>
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        public void Kill()
        {
            killed = true;
        }

        internal void Step(float dt)
        {
            if (target == null)
            {
                killed = true;
                return;
            }
            elapsed += dt;
            while (elapsed >= duration && !killed)
            {
                loopsDone++;
                if (loops != -1 && loopsDone >= loops)
                {
                    Apply(loopType == LoopType.Yoyo && loopsDone % 2 == 0 ? 0f : 1f);
                    killed = true;
                    return;
                }
                elapsed -= duration;
            }
            float t = duration > 0 ? elapsed / duration : 1f;
            Apply(loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1f - t : t);
        }

        void Apply(float t)
        {
            Vector3 value = change * t;
            if (blendable)
            {
                target.localScale = target.localScale + value - applied;
                applied = value;
            }
            else
            {
                target.localScale = from + value;
            }
        }
    }

    /// <summary>
    /// The hidden object whose Update moves every running tween.
    /// </summary>
    public class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                DontDestroyOnLoad(runner.gameObject);
            }
            tweens.Add(tween);
        }

        internal static void Kill(Transform target)
        {
            foreach (var tween in tweens)
            {
                if (tween.target == target)
                    tween.Kill();
            }
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.killed)
                    tween.Step(tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(tween => tween.killed);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Scales the transform to a uniform endValue.
        /// </summary>
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return new Tween(target, Vector3.one * endValue - target.localScale, duration, false);
        }

        /// <summary>
        /// Kills every tween of the transform.
        /// </summary>
        public static void DOKill(this Transform target)
        {
            TweenRunner.Kill(target);
        }

        /// <summary>
        /// Adds byValue to the scale over the duration, on top of other tweens.
        /// </summary>
        public static Tween DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
        {
            return new Tween(target, byValue, duration, true);
        }
    }
}
