using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared values of the map's units.
/// </summary>
public static class MapType
{
    private static readonly List<TagType> s_RangeCareTags = new List<TagType> { TagType.MapActor };

    /// <summary>The tint of a building outside a Race part.</summary>
    public static Color LockBuildColor
    {
        get { return new Color(0.6f, 0.6f, 0.6f, 1f); }
    }

    public static Color FriendForceHpColor
    {
        get { return Color.green; }
    }

    /// <summary>The colliders a range looks at: the actors.</summary>
    public static List<TagType> RangeCareTags
    {
        get { return s_RangeCareTags; }
    }
}
