// Stand-in for Unity's UnityEngine.UI widgets (Graphic, Text, RawImage, Slider, ScrollRect, LayoutRebuilder): a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI element with a colour; draws nothing.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    /// <summary>A UI text label.</summary>
    public class Text : Graphic
    {
        private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public TextAnchor alignment { get; set; }
    }

    /// <summary>A UI texture (a plain coloured box here).</summary>
    public class RawImage : Graphic
    {
    }

    /// <summary>A slider whose value stays within [0, 1].</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Slider : Behaviour
    {
        private float m_Value;

        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    /// <summary>A scroll view; no content object is set here, so content is null.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; }
    }

    /// <summary>There is no layout engine: rebuilding does nothing.</summary>
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
