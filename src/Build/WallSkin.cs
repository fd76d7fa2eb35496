using UnityEngine;

/// <summary>
/// A wall's skin: its sprite follows the walls next to it (BuildModel's wall tile data).
/// </summary>
public class WallSkin : BuildSkin
{
    public override void UpdateRuleTile(Vector2Int isoPosition)
    {
        Sprite sprite = Model<BuildModel, BuildModelEventType>.Instance.GetWallTileSprite(isoPosition);
        for (int i = 0; i < m_Renderers.Length; i++)
        {
            m_Renderers[i].sprite = sprite;
        }
    }
}
