using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rule-tile sprites of a building type that joins its neighbours (walls): Tiles[mask] where the
/// mask adds 1, 2, 4, 8 for a neighbour of that type at y+1, x+1, y-1, x-1.
/// </summary>
public class BuildTileData : ScriptableObject
{
    public List<Sprite> Tiles;

    public Sprite GetTile(MapModel map, BuildType type, Vector2Int iso)
    {
        int mask = 0;
        Vector2Int[] sides = { Vector2Int.up, Vector2Int.right, Vector2Int.down, Vector2Int.left };
        for (int i = 0; i < sides.Length; i++)
        {
            BuildProxy proxy = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(iso + sides[i]);
            if (proxy != null && proxy.Lo.Type == type)
            {
                mask |= 1 << i;
            }
        }
        return Tiles[mask];
    }
}
