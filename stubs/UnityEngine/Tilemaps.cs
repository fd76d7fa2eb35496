// Stand-in for Unity's UnityEngine.Tilemaps tile types: a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine.Tilemaps
{
    /// <summary>Base of tile assets.</summary>
    public class TileBase : ScriptableObject
    {
    }

    /// <summary>A tile drawn with a sprite.</summary>
    public class Tile : TileBase
    {
        private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }
}
