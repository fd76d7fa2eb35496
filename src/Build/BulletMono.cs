using Common;
using UnityEngine;

/// <summary>
/// A bullet flying from its tower to the target, on an arc when it splashes. On arrival it takes
/// the attacker's Atk off the target's HP, and off every enemy within the sputter range, then goes
/// back to BattleManager's pool.
/// </summary>
public class BulletMono : MonoBehaviour
{
    public BulletType Type;
    public float Speed = 4f;

    private BuildProxy m_Attacker;
    private IUnit m_Target;
    private Vector3 m_Start;
    private Vector3 m_End;
    private Vector3 m_AimOffset;
    private bool m_IsUseBezier;
    private float m_SputterRange;
    private float m_Progress;
    private float m_Duration;

    public void Fire(IUnit attacker, IUnit target, Vector3 firePos, bool isUseBezier, float sputterRange, SkillEffectType effect)
    {
        m_Attacker = (BuildProxy)attacker;
        m_Target = target;
        m_AimOffset = firePos;
        m_IsUseBezier = isUseBezier;
        m_SputterRange = sputterRange;
        m_Start = transform.position;
        m_End = target.Position + firePos;
        m_Progress = 0;
        m_Duration = Mathf.Max(0.05f, VectorUtils.Distance(m_Start, m_End) / Speed);
    }

    private void Update()
    {
        if (m_Target == null || Singleton<UpdateManager>.Instance.IsPause)
        {
            return;
        }
        if (!m_Target.IsDead)
        {
            m_End = m_Target.Position + m_AimOffset;
        }
        m_Progress = Mathf.Min(1f, m_Progress + Time.deltaTime / m_Duration);
        Vector3 position = m_Start + (m_End - m_Start) * m_Progress;
        if (m_IsUseBezier)
        {
            // A quadratic curve through a control point one unit above the middle.
            position.y += 2f * m_Progress * (1f - m_Progress);
        }
        transform.position = position;
        if (m_Progress >= 1f)
        {
            Hit();
        }
    }

    private void Hit()
    {
        int damage = m_Attacker.ProVo.Atk;
        if (m_SputterRange > 0)
        {
            for (int i = UnitColliderHandler.Colliders.Count - 1; i >= 0; i--)
            {
                IUnit unit = UnitColliderHandler.Colliders[i] == null ? null : UnitColliderHandler.Colliders[i].Unit;
                if (unit != null && unit != m_Target && RangeHandler.GetForceType(unit) == ForceType.Enemy
                    && VectorUtils.Distance(unit.Position, m_End) <= m_SputterRange * 0.4f)
                {
                    Damage(unit, damage);
                }
            }
        }
        Damage(m_Target, damage);
        m_Target = null;
        m_Attacker = null;
        Singleton<BattleManager>.Instance.RecoverBulletMono(this);
    }

    private void Damage(IUnit unit, int damage)
    {
        EnemyActor enemy = unit as EnemyActor;
        if (enemy != null && !enemy.IsDead && enemy.FixHp(-damage))
        {
            m_Attacker.Killed++;
        }
    }
}
