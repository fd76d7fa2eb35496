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

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public string sortingLayerName { get; set; }
    }

    /// <summary>
    /// A sprite with a tint colour.
    /// </summary>
    public sealed class SpriteRenderer : Renderer
    {
        private Color m_Color = Color.white;
        private Sprite m_Sprite;
        private SpriteMaskInteraction m_MaskInteraction = SpriteMaskInteraction.None;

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

        public bool flipX { get; set; }
    }

    /// <summary>
    /// A polyline through a list of points.
    /// </summary>
    public sealed class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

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

        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public bool loop { get; set; }
        public bool useWorldSpace { get; set; }
    }
}
