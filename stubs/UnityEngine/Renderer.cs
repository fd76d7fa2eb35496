// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer and LineRenderer: a plain replacement so the game's scripts run on this machine; not Unity.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Holds what a renderer would draw with; draws nothing.
    /// </summary>
    public class Renderer : Component
    {
        private int m_SortingOrder;
        private string m_SortingLayerName = "Default";
        private bool m_Enabled = true;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    /// <summary>
    /// A sprite with a tint colour.
    /// </summary>
    public sealed class SpriteRenderer : Renderer
    {
        private Color m_Color = Color.white;
        private Sprite m_Sprite;
        private SpriteMaskInteraction m_MaskInteraction = SpriteMaskInteraction.None;
        private bool m_FlipX;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public SpriteMaskInteraction maskInteraction
        {
            get { return m_MaskInteraction; }
            set { m_MaskInteraction = value; }
        }

        public bool flipX
        {
            get { return m_FlipX; }
            set { m_FlipX = value; }
        }
    }

    /// <summary>
    /// A polyline through a list of points.
    /// </summary>
    public sealed class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];
        private float m_StartWidth = 1f;
        private float m_EndWidth = 1f;
        private Color m_StartColor = Color.white;
        private Color m_EndColor = Color.white;
        private bool m_Loop;
        private bool m_UseWorldSpace = true;

        /// <summary>The number of points; growing adds zero points, shrinking drops the last ones.</summary>
        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
        public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }
    }
}
