// Stand-in for DOTween's DG.Tweening Tween, Tweener, Ease and TweenCallback: a plain replacement so the game's scripts run on this machine; not DOTween.
using System;

namespace DG.Tweening
{
    /// <summary>A callback a tween calls.</summary>
    public delegate void TweenCallback();

    /// <summary>Easing of a tween's progress; only Linear is used, so tweens here are all linear.</summary>
    public enum Ease
    {
        Linear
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
        private TweenCallback m_OnComplete;
        private float m_Elapsed;
        private bool m_Started;
        private readonly float m_Duration;

        protected Tweener(float duration)
        {
            m_Duration = duration;
        }

        public Tweener SetEase(Ease ease)
        {
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        internal override bool Step(float dt)
        {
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
            Apply(m_Elapsed / m_Duration);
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

        /// <summary>Sets the target's value at progress t (1 = the end value).</summary>
        protected abstract void Apply(float t);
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
