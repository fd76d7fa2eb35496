using UnityEngine;

/// <summary>
/// A cell of the path grid.
/// </summary>
public class ANode
{
    public ANode(int x, int y, AStarNodeState type)
    {
        this.x = x;
        this.y = y;
        Type = type;
    }

    public int x { get; private set; }

    public int y { get; private set; }

    public Vector2Int IsoPosition
    {
        get { return new Vector2Int(x, y); }
    }

    public AStarNodeState Type { get; set; }
}
