// Stand-in for Unity's UnityEngine.UI widgets (Graphic, Text, Image, RawImage, Slider, ScrollRect, Button, LayoutRebuilder): a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI element with a colour; draws nothing.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        private Color m_Color = Color.white;
        private bool m_RaycastTarget = true;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    /// <summary>A graphic that masks can clip.</summary>
    public class MaskableGraphic : Graphic
    {
    }

    /// <summary>A UI text label.</summary>
    public class Text : MaskableGraphic
    {
        private string m_Text = "";
        private int m_FontSize = 14;
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
    }

    /// <summary>A UI sprite with a fill amount.</summary>
    public class Image : MaskableGraphic
    {
        private Sprite m_Sprite;
        private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    /// <summary>A UI texture.</summary>
    public class RawImage : MaskableGraphic
    {
        private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    /// <summary>A slider whose value stays within [minValue, maxValue].</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Slider : Behaviour
    {
        private float m_MinValue;
        private float m_MaxValue = 1f;
        private float m_Value;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; m_Value = Clamp(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; m_Value = Clamp(m_Value); } }
        public float value { get { return m_Value; } set { m_Value = Clamp(value); } }

        private float Clamp(float v)
        {
            return m_MinValue <= m_MaxValue ? Mathf.Clamp(v, m_MinValue, m_MaxValue) : Mathf.Clamp(v, m_MaxValue, m_MinValue);
        }
    }

    /// <summary>A scroll view; holds its content.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : Behaviour
    {
        private RectTransform m_Content;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
    }

    /// <summary>A button; type only (clicks reach IPointerClickHandler components).</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Button : Behaviour
    {
    }

    /// <summary>There is no layout engine: rebuilding does nothing.</summary>
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
