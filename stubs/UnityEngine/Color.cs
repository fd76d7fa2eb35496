// Stand-in for Unity's UnityEngine.Color and ColorUtility: a plain replacement so the game's scripts run on this machine; not Unity.
using System;

namespace UnityEngine
{
    /// <summary>
    /// An RGBA colour with components in [0, 1].
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
    }

    /// <summary>
    /// Colours as HTML strings.
    /// </summary>
    public static class ColorUtility
    {
        /// <summary>"RRGGBB", uppercase.</summary>
        public static string ToHtmlStringRGB(Color color)
        {
            return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
        }

        internal static byte ToByte(float f)
        {
            return (byte)Math.Round(Mathf.Clamp01(f) * 255f, MidpointRounding.AwayFromZero);
        }
    }
}
