// Stand-in for Unity's UnityEngine.Tilemaps namespace: a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine.Tilemaps
{
    /// <summary>Base of tile assets; unused, it only makes the namespace the game imports exist.</summary>
    public class TileBase : ScriptableObject
    {
    }
}
