using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The map: a grid of path nodes and tiles, and the saved map with its buildings.
/// </summary>
public class MapModel : Model<MapModel, MapModelEventType>
{
    private MapVo m_MapVo;
    private ANode[,] m_Nodes;
    private MapTile[,] m_Tiles;

    public override string ModelName
    {
        get { return "MapModel"; }
    }

    public MapVo MapVo
    {
        get { return m_MapVo; }
    }

    public int Width
    {
        get { return m_Tiles.GetLength(0); }
    }

    public int Height
    {
        get { return m_Tiles.GetLength(1); }
    }

    /// <summary>
    /// Where effects such as bullets are put.
    /// </summary>
    public Transform EffectTransform
    {
        get { return Singleton<MapManager>.Instance.GetContainer("Effects"); }
    }

    #region Save
    /// <summary>
    /// Loads the saved map, or on a new game the map data with its default buildings.
    /// </summary>
    public override void InitModelCacheData()
    {
        m_MapVo = Singleton<UserCacheMananger>.Instance.GetCacheStore<MapVo>(ModelName);
        if (m_MapVo == null)
        {
            TextAsset asset = Resources.Load<TextAsset>("Map/Map");
            m_MapVo = JsonSerializer.Deserialize<MapVo>(asset.text, ConfigLoader.Options);
            m_MapVo.Builds = new Dictionary<long, BuildVo>();
            for (int i = 0; i < m_MapVo.DefaultBuilds.Count; i++)
            {
                BuildVo vo = Model<BuildModel, BuildModelEventType>.Instance.GetBuildVoFromDefaultConfig(m_MapVo.DefaultBuilds[i]);
                m_MapVo.Builds.Add(vo.Id, vo);
            }
        }
        int height = m_MapVo.TileRows.Count;
        int width = m_MapVo.TileRows[0].Length;
        m_Nodes = new ANode[width, height];
        m_Tiles = new MapTile[width, height];
        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                MapTile tile = new MapTile();
                tile.RuleType = m_MapVo.TileRows[j][i] == 'R' ? TileRuleType.Road : TileRuleType.Grass;
                tile.PartType = m_MapVo.Parts[m_MapVo.PartRows[j][i] - '0'];
                m_Tiles[i, j] = tile;
                // Unknown parts cannot be crossed; a road is for walking, grass for building.
                AStarNodeState state = AStarNodeState.Buildable;
                if (tile.PartType == PartType.Unknown)
                {
                    state = AStarNodeState.Blocked;
                }
                else if (tile.RuleType == TileRuleType.Road)
                {
                    state = AStarNodeState.Walkable;
                }
                m_Nodes[i, j] = new ANode(i, j, state);
            }
        }
    }

    public override void SaveCacheData()
    {
        if (m_MapVo == null)
        {
            return;
        }
        for (int j = 0; j < Height; j++)
        {
            StringBuilder row = new StringBuilder();
            for (int i = 0; i < Width; i++)
            {
                row.Append(m_Tiles[i, j].RuleType == TileRuleType.Road ? 'R' : 'G');
            }
            m_MapVo.TileRows[j] = row.ToString();
        }
        Singleton<UserCacheMananger>.Instance.SaveCache(ModelName, null, m_MapVo);
    }
    #endregion

    #region Cells
    /// <summary>
    /// The tile of a cell, or null off the map.
    /// </summary>
    public MapTile GetTile(int x, int y)
    {
        if (x < 0 || y < 0 || x >= Width || y >= Height)
        {
            return null;
        }
        return m_Tiles[x, y];
    }

    public MapTile GetTile(Vector2Int iso)
    {
        return GetTile(iso.x, iso.y);
    }

    /// <summary>
    /// The path node of a cell, or null off the map.
    /// </summary>
    public ANode GetNode(int x, int y)
    {
        if (x < 0 || y < 0 || x >= Width || y >= Height)
        {
            return null;
        }
        return m_Nodes[x, y];
    }

    public ANode GetNode(Vector2Int iso)
    {
        return GetNode(iso.x, iso.y);
    }

    /// <summary>
    /// Tells the map's views that a cell's tile or node changed.
    /// </summary>
    public void RefreshTiles(int x, int y)
    {
        DispatchEvent(MapModelEventType.TileUpdate, new Vector2Int(x, y));
    }
    #endregion
}
