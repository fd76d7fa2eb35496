using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map in the scene: positions, paths over the map's nodes, and the units standing on it.
/// </summary>
public class MapManager : Singleton<MapManager>
{
    private Dictionary<long, IUnit> m_Units = new Dictionary<long, IUnit>();
    private Transform m_Root;

    #region Positions
    /// <summary>
    /// The centre of a cell.
    /// </summary>
    public Vector3 GetWorldPosition(Vector2Int iso)
    {
        return IsometricUtils.GetWorldPosition(iso, true);
    }

    public Vector2Int GetIsoPosition(Vector3 position)
    {
        return IsometricUtils.GetIsoPosition(position);
    }

    /// <summary>
    /// The cell under a screen point.
    /// </summary>
    public Vector2Int GetIsoPositionFromMousePosition(Vector3 screenPosition)
    {
        return GetIsoPosition(Camera.main.ScreenToWorldPoint(screenPosition));
    }
    #endregion

    #region Cells
    /// <summary>
    /// How many parts of the map are known.
    /// </summary>
    public int MapPartEnableAmount
    {
        get
        {
            int amount = 0;
            List<PartType> parts = Model<MapModel, MapModelEventType>.Instance.MapVo.Parts;
            for (int i = 0; i < parts.Count; i++)
            {
                if (parts[i] != PartType.Unknown)
                {
                    amount++;
                }
            }
            return amount;
        }
    }

    /// <summary>
    /// Whether a cell is off the map or in an unknown part.
    /// </summary>
    public bool IsUnknown(Vector2Int iso)
    {
        MapTile tile = Model<MapModel, MapModelEventType>.Instance.GetTile(iso);
        return tile == null || tile.PartType == PartType.Unknown;
    }

    /// <summary>
    /// Sets a cell's ground and node; cells of unknown parts stay as they are.
    /// </summary>
    public void FillMapTile(int x, int y, TileRuleType ruleType, AStarNodeState state)
    {
        MapModel map = Model<MapModel, MapModelEventType>.Instance;
        if (IsUnknown(new Vector2Int(x, y)))
        {
            return;
        }
        map.GetTile(x, y).RuleType = ruleType;
        map.GetNode(x, y).Type = state;
        map.RefreshTiles(x, y);
    }

    public void FillMapTile(Vector2Int iso, TileRuleType ruleType, AStarNodeState state)
    {
        FillMapTile(iso.x, iso.y, ruleType, state);
    }

    /// <summary>
    /// The road cell nearest to a position (first found on a tie); roads of unknown parts count
    /// only when isIncludeUnknown is set. The position's own cell when the map has no road.
    /// </summary>
    public Vector2Int GetNearValidRoadIsoPosition(Vector3 position, bool isIncludeUnknown)
    {
        MapModel map = Model<MapModel, MapModelEventType>.Instance;
        Vector2Int isoPosition = GetIsoPosition(position);
        Vector2Int result = isoPosition;
        float minDistance = float.MaxValue;
        for (int i = 0; i < map.Width; i++)
        {
            for (int j = 0; j < map.Height; j++)
            {
                Vector2Int iso = new Vector2Int(i, j);
                if (map.GetTile(i, j).RuleType != TileRuleType.Road || (!isIncludeUnknown && IsUnknown(iso)))
                {
                    continue;
                }
                float distance = Vector2Int.Distance(iso, isoPosition);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    result = iso;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The object under the map that holds things of one kind (Builds, Actors, Effects).
    /// </summary>
    public Transform GetContainer(string name)
    {
        if (m_Root == null)
        {
            m_Root = new GameObject("Map").transform;
        }
        Transform container = m_Root.Find(name);
        if (container == null)
        {
            container = new GameObject(name).transform;
            container.SetParent(m_Root);
        }
        return container;
    }

    /// <summary>
    /// Puts a building that is not a unit yet (a preview) on the map.
    /// </summary>
    public void AddTempBuild(GameObject go)
    {
        go.transform.SetParent(GetContainer("Builds"));
    }
    #endregion

    #region Units
    /// <summary>
    /// Registers a unit by its id; with isAddToMap its object joins the map's Builds or Actors.
    /// </summary>
    public void AddUnit(IUnit unit, bool isAddToMap)
    {
        m_Units[unit.Id] = unit;
        if (isAddToMap)
        {
            ((Component)unit).transform.SetParent(GetContainer(unit is BuildProxy ? "Builds" : "Actors"));
        }
    }

    /// <summary>
    /// A pooled unit, such as a building, is recovered too: it leaves the map with its parts.
    /// </summary>
    public void RemoveUnit(IUnit unit)
    {
        m_Units.Remove(unit.Id);
        IPoolInstance item = unit as IPoolInstance;
        if (item != null)
        {
            item.Recover();
        }
    }

    /// <summary>
    /// The unit of that id, or null.
    /// </summary>
    public IUnit GetUnit(long id)
    {
        IUnit unit;
        m_Units.TryGetValue(id, out unit);
        return unit;
    }

    /// <summary>
    /// The unit of that id when it is a T, or null.
    /// </summary>
    public T GetUnit<T>(long id) where T : class
    {
        return GetUnit(id) as T;
    }

    public void HideActors()
    {
        GetContainer("Actors").gameObject.SetActive(false);
    }

    public void ShowActors()
    {
        GetContainer("Actors").gameObject.SetActive(true);
    }

    /// <summary>
    /// Asks each resident of the given unit types (all when none is given) to think again.
    /// </summary>
    public void UpdateActorAi(params UnitType[] types)
    {
        List<IUnit> units = new List<IUnit>(m_Units.Values);
        for (int i = 0; i < units.Count; i++)
        {
            ResidentActor actor = units[i] as ResidentActor;
            if (actor != null && (types.Length == 0 || System.Array.IndexOf(types, actor.UnitType) >= 0))
            {
                actor.UpdateAi();
            }
        }
    }
    #endregion

    #region Paths
    /// <summary>
    /// A path from a position to a cell that a path may enter; null when there is none.
    /// </summary>
    public List<Vector3> FindPath(Vector3 startPosition, Vector2Int endIsoPosition, bool isSmooth, bool isOffset)
    {
        return FindPath(GetIsoPosition(startPosition), endIsoPosition, isSmooth, isOffset, false);
    }

    /// <summary>
    /// A path between two positions; with isIgnoreEndBlock the end cell may be blocked (a
    /// building to reach). Null when there is none.
    /// </summary>
    public List<Vector3> FindPath(Vector3 startPosition, Vector3 endPosition, bool isSmooth, bool isOffset, bool isIgnoreEndBlock)
    {
        return FindPath(GetIsoPosition(startPosition), GetIsoPosition(endPosition), isSmooth, isOffset, isIgnoreEndBlock);
    }

    /// <summary>
    /// A* over the nodes, one cell to its four neighbours; blocked cells are not entered, except
    /// the end with isIgnoreEndBlock. The path holds the cells from start to end as actor
    /// positions: cell centres with isOffset, else cell corners; isSmooth drops every cell that a
    /// straight walk can skip.
    /// </summary>
    private List<Vector3> FindPath(Vector2Int start, Vector2Int end, bool isSmooth, bool isOffset, bool isIgnoreEndBlock)
    {
        MapModel map = Model<MapModel, MapModelEventType>.Instance;
        ANode endNode = map.GetNode(end);
        if (map.GetNode(start) == null || endNode == null || (endNode.Type == AStarNodeState.Blocked && !isIgnoreEndBlock))
        {
            return null;
        }
        List<Vector2Int> open = new List<Vector2Int> { start };
        Dictionary<Vector2Int, int> costs = new Dictionary<Vector2Int, int> { { start, 0 } };
        Dictionary<Vector2Int, Vector2Int> parents = new Dictionary<Vector2Int, Vector2Int>();
        HashSet<Vector2Int> closed = new HashSet<Vector2Int>();
        Vector2Int[] steps = { Vector2Int.right, Vector2Int.up, Vector2Int.left, Vector2Int.down };
        while (open.Count > 0)
        {
            int best = 0;
            for (int i = 1; i < open.Count; i++)
            {
                if (costs[open[i]] + VectorUtils.Manhattan(open[i], end) < costs[open[best]] + VectorUtils.Manhattan(open[best], end))
                {
                    best = i;
                }
            }
            Vector2Int current = open[best];
            if (current == end)
            {
                List<Vector2Int> cells = new List<Vector2Int> { end };
                while (cells[0] != start)
                {
                    cells.Insert(0, parents[cells[0]]);
                }
                if (isSmooth)
                {
                    cells = Smooth(cells);
                }
                List<Vector3> path = new List<Vector3>();
                for (int i = 0; i < cells.Count; i++)
                {
                    path.Add(IsometricUtils.FixActorPositionZ(IsometricUtils.GetWorldPosition(cells[i], isOffset)));
                }
                return path;
            }
            open.RemoveAt(best);
            closed.Add(current);
            for (int i = 0; i < steps.Length; i++)
            {
                Vector2Int next = current + steps[i];
                ANode node = map.GetNode(next);
                if (node == null || closed.Contains(next) || (node.Type == AStarNodeState.Blocked && next != end))
                {
                    continue;
                }
                int cost = costs[current] + 1;
                int oldCost;
                if (!costs.TryGetValue(next, out oldCost))
                {
                    open.Add(next);
                }
                else if (cost >= oldCost)
                {
                    continue;
                }
                costs[next] = cost;
                parents[next] = current;
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps from each kept cell only the farthest later cell that a straight walk reaches.
    /// </summary>
    private List<Vector2Int> Smooth(List<Vector2Int> cells)
    {
        List<Vector2Int> result = new List<Vector2Int> { cells[0] };
        int from = 0;
        while (from < cells.Count - 1)
        {
            int to = cells.Count - 1;
            while (to > from + 1 && !IsStraightWalkable(cells[from], cells[to]))
            {
                to--;
            }
            result.Add(cells[to]);
            from = to;
        }
        return result;
    }

    /// <summary>
    /// Whether a walker a half cell wide passes only unblocked cells going straight from one cell
    /// centre to another.
    /// </summary>
    private bool IsStraightWalkable(Vector2Int from, Vector2Int to)
    {
        MapModel map = Model<MapModel, MapModelEventType>.Instance;
        int samples = Mathf.CeilToInt(Vector2Int.Distance(from, to) * 10f);
        for (int i = 0; i <= samples; i++)
        {
            float x = from.x + 0.5f + (to.x - from.x) * (float)i / samples;
            float y = from.y + 0.5f + (to.y - from.y) * (float)i / samples;
            for (int c = 0; c < 4; c++)
            {
                ANode node = map.GetNode(Mathf.FloorToInt(x + (c % 2 == 0 ? -0.25f : 0.25f)), Mathf.FloorToInt(y + (c < 2 ? -0.25f : 0.25f)));
                if (node == null || node.Type == AStarNodeState.Blocked)
                {
                    return false;
                }
            }
        }
        return true;
    }
    #endregion
}
