/*
 * Binds an HP bar drawn by its base class to one building and redraws it from the building's Hp
 * and HpMax on each HpRate event.
 */
using UnityEngine;

/// <summary>
/// A building's HP bar, following its HpRate updates.
/// </summary>
public class BuildHpParser : HpParserRect, IPoolInstance
{
    private BuildProxy m_Owner;

    public void Init(BuildProxy owner, HpBarType type, Transform parent, Vector3 offset, Color color)
    {
        // Unhooks the previous owner first, so a reused parser stops following its old building.
        if (m_Owner != null)
        {
            m_Owner.RemoveEventListener(BuildUpdateType.HpRate, HpRateHandler);
        }
        m_Owner = owner;
        InitBar(parent, offset, color);
        owner.AddEventListener(BuildUpdateType.HpRate, HpRateHandler);
        // Called directly so the bar matches the current HP before any event arrives.
        HpRateHandler(owner, null);
    }

    private void HpRateHandler(IEventListener<BuildUpdateType> target, object args)
    {
        UpdateRate(m_Owner.ProVo.Hp, m_Owner.ProVo.HpMax);
    }

    public void Impl()
    {
    }

    public void Recover()
    {
        if (m_Owner != null)
        {
            m_Owner.RemoveEventListener(BuildUpdateType.HpRate, HpRateHandler);
            m_Owner = null;
        }
        DestroyBar();
    }
}
