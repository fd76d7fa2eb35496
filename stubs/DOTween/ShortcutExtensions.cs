// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (DORotate, DOMove, DOLocalMove, DOScale, DOFade): a plain replacement so the game's scripts run on this machine; not DOTween.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Starts tweens on transforms and graphics. The start value is read when the tween starts.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>Turns eulerAngles to endValue, each axis the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Start(new ValueTweener<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, LerpAngles));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Start(new ValueTweener<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, LerpUnclamped));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Start(new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, LerpUnclamped));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Start(new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, LerpUnclamped));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Fades the graphic's colour alpha to endAlpha.</summary>
        public static Tweener DOFade(this Graphic target, float endAlpha, float duration)
        {
            return Start(new ValueTweener<float>(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endAlpha, duration, (a, b, t) => a + (b - a) * t));
        }

        private static Tweener Start(Tweener tweener)
        {
            TweenDriver.Add(tweener);
            return tweener;
        }

        /// <summary>Unclamped, so easings that overshoot (OutBack) do.</summary>
        private static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        private static Vector3 LerpAngles(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + DeltaAngle(a.x, b.x) * t, a.y + DeltaAngle(a.y, b.y) * t, a.z + DeltaAngle(a.z, b.z) * t);
        }

        /// <summary>The shortest signed difference from a to b, in degrees.</summary>
        private static float DeltaAngle(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d <= -180f)
            {
                d += 360f;
            }
            return d;
        }
    }
}
