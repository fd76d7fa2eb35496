// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (DORotate): a plain replacement so the game's scripts run on this machine; not DOTween.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Starts tweens on transforms. The start value is read when the tween starts.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>Turns eulerAngles to endValue, each axis the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Tweener tweener = new ValueTweener<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, LerpAngles);
            TweenDriver.Add(tweener);
            return tweener;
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
