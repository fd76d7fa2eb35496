using UnityEngine;

/// <summary>
/// Distances and rectangles.
/// </summary>
public static class VectorUtils
{
    public static float Distance(Vector3 a, Vector3 b)
    {
        return Vector3.Distance(a, b);
    }

    /// <summary>
    /// Steps along x plus steps along y, e.g. (1, 2) to (4, 0) gives 5.
    /// </summary>
    public static int Manhattan(Vector2Int a, Vector2Int b)
    {
        return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y);
    }

    public static RectInt UpdateRect(RectInt rect, int x, int y, int width, int height)
    {
        rect.x = x;
        rect.y = y;
        rect.width = width;
        rect.height = height;
        return rect;
    }
}
