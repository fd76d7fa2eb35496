using UnityEngine;

/// <summary>
/// An HP bar: a rectangle whose width is the HP rate, shown while the HP is not full.
/// </summary>
public class HpParserRect
{
    protected GameObject m_BarGo;
    private SpriteRenderer m_Bar;

    protected void InitBar(Transform parent, Vector3 offset, Color color)
    {
        if (m_BarGo == null)
        {
            m_BarGo = new GameObject("HpBar");
            m_Bar = m_BarGo.AddComponent<SpriteRenderer>();
        }
        m_Bar.color = color;
        m_BarGo.transform.SetParent(parent);
        m_BarGo.transform.localPosition = offset;
    }

    protected void UpdateRate(int hp, int hpMax)
    {
        float rate = hpMax > 0 ? Mathf.Clamp((float)hp / hpMax, 0f, 1f) : 0f;
        m_BarGo.transform.localScale = new Vector3(rate, 1f, 1f);
        m_BarGo.SetActive(rate < 1f);
    }

    public int Layer
    {
        set { GameObjectUtils.SetAllChildLayer(m_BarGo, value); }
    }

    protected void DestroyBar()
    {
        if (m_BarGo != null)
        {
            Object.Destroy(m_BarGo);
            m_BarGo = null;
        }
    }
}
