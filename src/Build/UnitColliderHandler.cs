using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit's collider on the map: its tag and box, found by the range handlers. It owns the
/// position and rotation of its object.
/// </summary>
public class UnitColliderHandler : MonoBehaviour
{
    /// <summary>Every collider in the scene.</summary>
    public static readonly List<UnitColliderHandler> Colliders = new List<UnitColliderHandler>();

    private TagType m_Tag;
    private Vector2 m_Size;

    public void Init(TagType tag, float width, float height)
    {
        m_Tag = tag;
        m_Size = new Vector2(width, height);
        Enabled = true;
    }

    public TagType Tag => m_Tag;

    public Vector2 Size => m_Size;

    /// <summary>The unit this collider belongs to.</summary>
    public IUnit Unit => GetComponentInParent<IUnit>();

    public bool Enabled { get; set; }

    public Vector3 Position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Vector3 Rotation
    {
        get { return transform.localEulerAngles; }
        set { transform.eulerAngles = value; }
    }

    private void Awake()
    {
        Colliders.Add(this);
    }

    private void OnDestroy()
    {
        Colliders.Remove(this);
    }
}
