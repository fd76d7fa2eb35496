using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random numbers, hits and picks for the game.
/// </summary>
public static class RandomUtils
{
    /// <summary>
    /// A whole number from min up to max, both included.
    /// </summary>
    public static int GetRandom(int min, int max)
    {
        return Random.Range(min, max + 1);
    }

    /// <summary>
    /// True with the given chance: 0 never, 1 always.
    /// </summary>
    public static bool GetRandomHit(float rate)
    {
        return Random.value < rate;
    }

    /// <summary>
    /// One element of the list, or the default when the list is null or empty.
    /// </summary>
    public static T GetRandomElm<T>(List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// A comparison that shuffles a list when it sorts it; an element equals itself.
    /// </summary>
    public static int RandomSort<T>(T a, T b)
    {
        if (ReferenceEquals(a, b))
        {
            return 0;
        }
        return Random.Range(0, 2) == 0 ? -1 : 1;
    }
}
