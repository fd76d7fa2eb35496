using UnityEngine;

/// <summary>
/// Placed on a building's object in a scene: where it stands, how big it is and how it faces.
/// </summary>
public class DefaultBuildMono : MonoBehaviour
{
    public DirectionType Direction = DirectionType.RightDown;
    public Vector2Int IsoPosition;
    public Vector2Int Size = Vector2Int.one;
}
