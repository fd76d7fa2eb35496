/*
 * Tracks the units of one force whose colliders lie within range of an owner unit, either a square
 * of iso cells around it or a circle offset from it. One of the two Init methods must run, and
 * Enabled must be set true, before Update scans. Each frame of unpaused game time, Update rescans
 * the shared static collider list and replaces the target list, dispatching Update with the range
 * type when that set changed. The query methods and RemoveActor work on the result of the last
 * scan.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// The units of one force whose colliders are inside a range around its owner: cells around the
/// owner's cell (tile range) or a circle (sphere range). Each frame of game time it looks again and
/// sends Update when units entered or left.
/// </summary>
public class RangeHandler : MonoBehaviourEventListener<RangeEventType>
{
    private IUnit m_Owner;
    private RangeType m_Type;
    private bool m_IsSphere;
    private int m_Size;
    private Vector2 m_Offset;
    private float m_Radius;
    private List<TagType> m_Tags;
    private ForceType m_Force;
    private bool m_Enabled;
    /// <summary>
    /// Replaced with a new list by every scan rather than edited in place.
    /// </summary>
    private List<IUnit> m_Targets = new List<IUnit>();

    /// <summary>
    /// The flag starts false, so nothing is scanned until it is set.
    /// </summary>
    public bool Enabled
    {
        set { m_Enabled = value; }
    }

    public void InitTileCollider(IUnit owner, RangeType type, int size, List<TagType> tags, ForceType force)
    {
        Init(owner, type, tags, force);
        m_IsSphere = false;
        m_Size = size;
    }

    public void InitSphereCollider(IUnit owner, RangeType type, Vector2 offset, float radius, List<TagType> tags, ForceType force)
    {
        Init(owner, type, tags, force);
        m_IsSphere = true;
        m_Offset = offset;
        m_Radius = radius;
    }

    private void Init(IUnit owner, RangeType type, List<TagType> tags, ForceType force)
    {
        m_Owner = owner;
        m_Type = type;
        m_Tags = tags;
        m_Force = force;
    }

    /// <summary>
    /// Drops the targets; with isClearEvent the listeners too.
    /// </summary>
    public void Clear(bool isClearEvent)
    {
        m_Targets.Clear();
        if (isClearEvent)
        {
            ClearEventListener();
        }
    }

    private void Update()
    {
        // While paused, the targets stay as they were at the last scan.
        if (!m_Enabled || m_Owner == null || Singleton<UpdateManager>.Instance.IsPause)
        {
            return;
        }
        List<IUnit> targets = new List<IUnit>();
        // Walks backward so that destroyed colliders can be removed from the shared list without
        // skipping the next entry.
        for (int i = UnitColliderHandler.Colliders.Count - 1; i >= 0; i--)
        {
            UnitColliderHandler collider = UnitColliderHandler.Colliders[i];
            if (collider == null)
            {
                UnitColliderHandler.Colliders.RemoveAt(i);
                continue;
            }
            IUnit unit = collider.Unit;
            // Half the collider's width widens the range, so a unit whose box reaches the edge
            // counts even when its centre is outside.
            if (collider.Enabled && collider.gameObject.activeSelf && m_Tags.Contains(collider.Tag) && unit != null
                && unit != m_Owner && !unit.IsDead && GetForceType(unit) == m_Force && IsInRange(unit.Position, collider.Size.x / 2))
            {
                // Inserting at the front while walking backward keeps the targets in the collider
                // list's forward order.
                targets.Insert(0, unit);
            }
        }
        // A changed set means a different count or a unit that was not in the last scan; a reorder
        // alone sends no event.
        bool isChanged = targets.Count != m_Targets.Count || targets.Exists(t => !m_Targets.Contains(t));
        m_Targets = targets;
        if (isChanged)
        {
            DispatchEvent(RangeEventType.Update, m_Type);
        }
    }

    /// <summary>
    /// Returns the circle test when the sphere flag is set, otherwise the square cell test.
    /// </summary>
    private bool IsInRange(Vector3 position, float extent)
    {
        Vector3 center = m_Owner.Position;
        if (m_IsSphere)
        {
            float dx = position.x - center.x - m_Offset.x;
            float dy = position.y - center.y - m_Offset.y;
            // The centre is the owner's position plus the offset. For example, radius 2 and
            // collider width 1 give a limit of 2.5, so a unit 2.4 away counts.
            return Mathf.Sqrt(dx * dx + dy * dy) <= m_Radius + extent;
        }
        Vector2Int cell = Singleton<MapManager>.Instance.GetIsoPosition(position);
        Vector2Int ownerCell = Singleton<MapManager>.Instance.GetIsoPosition(center);
        // The cell test covers a square of 2*size+1 cells per side and ignores extent. For
        // example, with size 1 and the owner at (2,3), a unit at (3,4) counts, but one at (4,3)
        // does not.
        return Mathf.Abs(cell.x - ownerCell.x) <= m_Size && Mathf.Abs(cell.y - ownerCell.y) <= m_Size;
    }

    /// <summary>
    /// Enemies are the enemy unit types; everything else is on the player's side.
    /// </summary>
    public static ForceType GetForceType(IUnit unit)
    {
        switch (unit.UnitType)
        {
            case UnitType.WildEnemy:
            case UnitType.BattleEnemy:
            case UnitType.BattleBox:
            case UnitType.CaveSpawnEnemy:
                return ForceType.Enemy;
        }
        return ForceType.Friend;
    }

    private static bool IsType(IUnit unit, UnitType type)
    {
        // UnitType.All matches every unit.
        return type == UnitType.All || unit.UnitType == type;
    }

    /// <summary>
    /// Skips targets that died since the last scan. Because the test is strictly less, a tie keeps
    /// the earlier target, and the method returns null when nothing matches.
    /// </summary>
    public IUnit GetNearestEnemy(UnitType type)
    {
        IUnit result = null;
        float minDistance = float.MaxValue;
        for (int i = 0; i < m_Targets.Count; i++)
        {
            IUnit unit = m_Targets[i];
            float distance = VectorUtils.Distance(m_Owner.Position, unit.Position);
            if (!unit.IsDead && IsType(unit, type) && distance < minDistance)
            {
                result = unit;
                minDistance = distance;
            }
        }
        return result;
    }

    /// <summary>
    /// Drops a unit before the next scan and dispatches Update only when the unit was listed and
    /// isDispatch is set.
    /// </summary>
    public void RemoveActor(IUnit unit, bool isDispatch)
    {
        if (m_Targets.Remove(unit) && isDispatch)
        {
            DispatchEvent(RangeEventType.Update, m_Type);
        }
    }

    /// <summary>
    /// Counts last-scan targets of that type; All counts every target.
    /// </summary>
    public int GetEnemyCount(UnitType type)
    {
        return m_Targets.FindAll(t => IsType(t, type)).Count;
    }

    public List<IUnit> GetTargets(ForceType force, UnitType type)
    {
        // Every target is of the watched force, so asking for the other force yields an empty
        // list.
        return m_Targets.FindAll(t => GetForceType(t) == force && IsType(t, type));
    }
}
