// Stand-in for Unity's UnityEngine.Canvas and CanvasGroup: a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine
{
    /// <summary>
    /// A UI root with its sorting; draws nothing.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private int m_SortingOrder;
        private string m_SortingLayerName = "Default";
        private bool m_OverrideSorting;

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
    }

    /// <summary>
    /// Alpha and raycast blocking for a UI subtree.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        private bool m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }
}
