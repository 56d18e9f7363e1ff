// Stand-in for the DOTween tweening plug-in (DG.Tweening): DOScale tweens and DOTweenAnimation's
// forward/backward play, animated over the frames with Time.deltaTime and easing; a tween whose
// target was destroyed stops.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Holds only three of the eases that DOTween's Ease enum offers; OutQuad, the default ease of
    /// the tweens below, is also DOTween's default ease.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        InBack,
        OutBack,
    }

    public delegate void TweenCallback();

    /// <summary>Steps every running tween once a frame, after Update and coroutines.</summary>
    static class TweenRunner
    {
        internal interface IStep
        {
            /// <summary>Advances by dt; false when the tween is over.</summary>
            bool Step(float dt);
        }

        static readonly List<IStep> running = new List<IStep>();

        static TweenRunner()
        {
            Engine.FrameUpdate += Tick;
        }

        internal static void Add(IStep tween)
        {
            if (!running.Contains(tween)) running.Add(tween);
        }

        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (IStep tween in running.ToArray())
            {
                if (!tween.Step(dt)) running.Remove(tween);
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) =>
            new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);
    }

    public class Tweener : TweenRunner.IStep
    {
        readonly Transform target;
        readonly Vector3 endScale;
        readonly float duration;
        Ease ease = Ease.OutQuad;
        float delay;
        TweenCallback onComplete;
        bool started;
        Vector3 startScale;
        float elapsed;

        internal Tweener(Transform target, Vector3 endScale, float duration)
        {
            this.target = target;
            this.endScale = endScale;
            this.duration = duration;
            TweenRunner.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        bool TweenRunner.IStep.Step(float dt)
        {
            if (target == null) return false;
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return true;
                dt = -delay;
            }
            if (!started)
            {
                startScale = target.localScale;
                started = true;
            }
            elapsed += dt;
            float t = duration > 0 ? System.Math.Min(elapsed / duration, 1f) : 1f;
            target.localScale = TweenRunner.Lerp(startScale, endScale, TweenRunner.Evaluate(ease, t));
            if (t < 1f) return true;
            onComplete?.Invoke();
            return false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new Tweener(target, new Vector3(endValue, endValue, endValue), duration);
    }

    /// <summary>
    /// Moves its object's localPosition between StartValue and EndValue over duration seconds:
    /// DOPlayForward towards EndValue, DOPlayBackwards towards StartValue, each from where the tween
    /// stands now. Nothing moves until one of them is called.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour, TweenRunner.IStep
    {
        public Vector3 StartValue;
        public Vector3 EndValue;
        public float duration;

        float position;   // seconds into the tween, 0..duration
        int direction;    // +1 forward, -1 backwards

        public void DOPlayForward()
        {
            direction = 1;
            TweenRunner.Add(this);
        }

        public void DOPlayBackwards()
        {
            direction = -1;
            TweenRunner.Add(this);
        }

        bool TweenRunner.IStep.Step(float dt)
        {
            if (this == null) return false;
            position = System.Math.Clamp(position + direction * dt, 0f, duration);
            float t = duration > 0 ? position / duration : (direction > 0 ? 1f : 0f);
            // Always eases with OutQuad; the plug-in's DOTweenAnimation uses the ease set on the
            // component instead.
            transform.localPosition = TweenRunner.Lerp(StartValue, EndValue, TweenRunner.Evaluate(Ease.OutQuad, t));
            return direction > 0 ? position < duration : position > 0f;
        }
    }
}
