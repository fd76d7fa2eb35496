// Stand-in for DOTween's DG.Tweening Tween, Tweener, Ease and TweenCallback: a plain replacement so the game's scripts run on this machine; not DOTween.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>A callback a tween calls.</summary>
    public delegate void TweenCallback();

    /// <summary>Easing functions for a tween's progress.</summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        OutBack
    }

    /// <summary>
    /// A running animation.
    /// </summary>
    public abstract class Tween
    {
        internal bool m_Active = true;

        /// <summary>Stops the tween; with complete it first jumps to the end and calls OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (!m_Active)
            {
                return;
            }
            m_Active = false;
            TweenDriver.Remove(this);
            if (complete)
            {
                Complete();
            }
        }

        /// <summary>True until the tween completes or is killed.</summary>
        public bool IsActive()
        {
            return m_Active;
        }

        internal abstract void Complete();

        /// <summary>Advances by dt; false once the tween is over.</summary>
        internal abstract bool Step(float dt);

        internal abstract bool TargetGone { get; }
    }

    /// <summary>
    /// A tween of one value from its value at start to an end value.
    /// </summary>
    public abstract class Tweener : Tween
    {
        private Ease m_Ease = Ease.OutQuad;
        private TweenCallback m_OnComplete;
        private float m_Delay;
        private float m_Elapsed;
        private bool m_Started;
        private readonly float m_Duration;

        protected Tweener(float duration)
        {
            m_Duration = duration;
        }

        public Tweener SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        /// <summary>Waits this many seconds before the tween starts.</summary>
        public Tweener SetDelay(float delay)
        {
            m_Delay = delay;
            return this;
        }

        internal override bool Step(float dt)
        {
            if (m_Delay > 0f)
            {
                m_Delay -= dt;
                if (m_Delay > 0f)
                {
                    return true;
                }
                dt = -m_Delay;
                m_Delay = 0f;
            }
            if (!m_Started)
            {
                m_Started = true;
                CaptureStart();
            }
            m_Elapsed += dt;
            if (m_Elapsed >= m_Duration)
            {
                m_Active = false;
                Complete();
                return false;
            }
            Apply(Evaluate(m_Ease, m_Elapsed / m_Duration));
            return true;
        }

        internal override void Complete()
        {
            if (!m_Started)
            {
                m_Started = true;
                CaptureStart();
            }
            Apply(1f);
            m_OnComplete?.Invoke();
        }

        /// <summary>Reads the target's current value as the start.</summary>
        protected abstract void CaptureStart();

        /// <summary>Sets the target's value at eased progress t (1 = the end value).</summary>
        protected abstract void Apply(float t);

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    float u = t - 1f;
                    return u * u * ((s + 1f) * u + s) + 1f;
                default:
                    return t;
            }
        }
    }

    /// <summary>
    /// A tween of a value read and written through delegates, tied to a target object.
    /// </summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly UnityEngine.Object m_Target;
        private readonly Func<T> m_Getter;
        private readonly Action<T> m_Setter;
        private readonly Func<T, T, float, T> m_Lerp;
        private readonly T m_End;
        private T m_Start;

        internal ValueTweener(UnityEngine.Object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
            : base(duration)
        {
            m_Target = target;
            m_Getter = getter;
            m_Setter = setter;
            m_End = end;
            m_Lerp = lerp;
        }

        internal override bool TargetGone
        {
            get { return m_Target == null; }
        }

        protected override void CaptureStart()
        {
            m_Start = m_Getter();
        }

        protected override void Apply(float t)
        {
            if (m_Target == null)
            {
                return;
            }
            m_Setter(t >= 1f ? m_End : m_Lerp(m_Start, m_End, t));
        }
    }
}
