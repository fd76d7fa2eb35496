using UnityEngine;

/// <summary>
/// Helpers for units on the map.
/// </summary>
public static class MapUtils
{
    /// <summary>
    /// Gives the object a collider box of that tag, so range handlers find its unit.
    /// </summary>
    public static UnitColliderHandler AddUnitCollider(GameObject go, long id, TagType tag, float width, float height)
    {
        UnitColliderHandler handler = go.AddComponent<UnitColliderHandler>();
        handler.Init(tag, width, height);
        return handler;
    }
}
