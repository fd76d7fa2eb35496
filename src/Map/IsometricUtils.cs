using UnityEngine;

/// <summary>
/// The isometric grid: cell (x, y) is a diamond TileWidth wide and TileHeight high whose bottom
/// corner lies at ((x - y) * TileWidth / 2, (x + y) * TileHeight / 2). Lower on screen draws in
/// front, so z grows with y.
/// </summary>
public static class IsometricUtils
{
    public const float TileWidth = 1f;
    public const float TileHeight = 0.5f;
    private const float ZRate = 0.1f;

    /// <summary>
    /// The cell's bottom corner, or its centre when isOffset is set.
    /// </summary>
    public static Vector3 GetWorldPosition(Vector2Int iso, bool isOffset)
    {
        float x = (iso.x - iso.y) * TileWidth * 0.5f;
        float y = (iso.x + iso.y) * TileHeight * 0.5f;
        if (isOffset)
        {
            y += TileHeight * 0.5f;
        }
        return new Vector3(x, y, 0f);
    }

    /// <summary>
    /// The cell a world point lies in.
    /// </summary>
    public static Vector2Int GetIsoPosition(Vector3 position)
    {
        float a = position.x / (TileWidth * 0.5f);
        float b = position.y / (TileHeight * 0.5f);
        return new Vector2Int(Mathf.FloorToInt((b + a) * 0.5f), Mathf.FloorToInt((b - a) * 0.5f));
    }

    /// <summary>
    /// A building at the centre of its anchor cell, drawn by the middle of its footprint of
    /// size cells (the anchor being the footprint's lowest cell).
    /// </summary>
    public static Vector3 FixBuildPositionZ(Vector3 position, Vector2Int size)
    {
        float middleY = position.y + (size.x + size.y - 2) * TileHeight * 0.25f;
        return new Vector3(position.x, position.y, middleY * ZRate);
    }

    /// <summary>
    /// An actor drawn by where its feet are.
    /// </summary>
    public static Vector3 FixActorPositionZ(Vector3 position)
    {
        return new Vector3(position.x, position.y, position.y * ZRate);
    }
}
