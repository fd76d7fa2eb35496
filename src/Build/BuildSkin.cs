/*
 * Wraps one instantiated skin prefab and its sprite renderers. Init replaces any earlier instance
 * and re-applies the stored direction and colour, so a direction or colour set before Init still
 * takes effect. The direction and colour setters keep their value in fields and push it to each
 * renderer, while the layer, sorting, scale and mask setters act on the instance directly. Recover
 * resets the fields to their defaults.
 */
using UnityEngine;

/// <summary>
/// The look of a building: an instance of its skin prefab, tinted, sorted and facing its direction
/// (Down faces the other way). Pooled; Recover destroys the instance.
/// </summary>
public class BuildSkin : IPoolInstance
{
    private static readonly Color GrayColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    protected GameObject m_SkinGo;
    /// <summary>
    /// Empty rather than null so the loops in the setters do nothing before Init and after Recover.
    /// </summary>
    protected SpriteRenderer[] m_Renderers = new SpriteRenderer[0];
    private DirectionType m_Direction = DirectionType.RightDown;
    private Color m_OverlayColor = Color.white;
    private bool m_IsGray;

    public void Init(SkinVo vo, PrefabSubFolderName folder, Transform parent)
    {
        if (m_SkinGo != null)
        {
            Object.Destroy(m_SkinGo);
        }
        m_SkinGo = (GameObject)Object.Instantiate(Singleton<GameResMgr>.Instance.GetPrefab(vo.PrefabName, folder));
        m_SkinGo.transform.SetParent(parent);
        m_SkinGo.transform.localPosition = Vector3.zero;
        // Captured once here; sprite renderers added to the instance later are not flipped or
        // tinted.
        m_Renderers = m_SkinGo.GetComponentsInChildren<SpriteRenderer>();
        Direction = m_Direction;
        UpdateColor();
    }

    public int Layer
    {
        // This setter and the sorting order, scale and mask setters use the instance, so they need
        // Init to have run.
        set { GameObjectUtils.SetAllChildLayer(m_SkinGo, value); }
    }

    public string SortLayerName
    {
        set
        {
            for (int i = 0; i < m_Renderers.Length; i++)
            {
                m_Renderers[i].sortingLayerName = value;
            }
        }
    }

    public int SortingOrder
    {
        set { GameObjectUtils.SetSpriteAllChildSortingOrder(m_SkinGo, value); }
    }

    public DirectionType Direction
    {
        get { return m_Direction; }
        set
        {
            m_Direction = value;
            for (int i = 0; i < m_Renderers.Length; i++)
            {
                m_Renderers[i].flipX = value == DirectionType.Down;
            }
        }
    }

    public float Scale
    {
        set { m_SkinGo.transform.localScale = new Vector3(value, value, 1f); }
    }

    public bool IsUnderMask
    {
        set { GameObjectUtils.SetAllChildIsUnderMask(m_SkinGo, value); }
    }

    public bool IsGray
    {
        set
        {
            m_IsGray = value;
            UpdateColor();
        }
    }

    public Color OverlayColor
    {
        get { return m_OverlayColor; }
        set
        {
            m_OverlayColor = value;
            UpdateColor();
        }
    }

    private void UpdateColor()
    {
        // Gray wins over the overlay: with IsGray set, a new OverlayColor is stored but shows only
        // after IsGray is cleared.
        Color color = m_IsGray ? GrayColor : m_OverlayColor;
        for (int i = 0; i < m_Renderers.Length; i++)
        {
            m_Renderers[i].color = color;
        }
    }

    /// <summary>
    /// Only rule-tile skins (walls) change with the cell.
    /// </summary>
    public virtual void UpdateRuleTile(Vector2Int isoPosition)
    {
    }

    public void Impl()
    {
    }

    public void Recover()
    {
        if (m_SkinGo != null)
        {
            Object.Destroy(m_SkinGo);
            m_SkinGo = null;
        }
        m_Renderers = new SpriteRenderer[0];
        m_Direction = DirectionType.RightDown;
        m_OverlayColor = Color.white;
        m_IsGray = false;
    }
}
