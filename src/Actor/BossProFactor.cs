/*
 * Holds ten float tuning numbers for bosses, each read from a Boss_ setting by Init: base health,
 * attack and defence, their growth values, move speed, attack speed, attack range and view range.
 * Base and growth values are read through Get methods and the rest through properties. All return
 * zero until Init has run.
 */
using System.Globalization;
using UnityEngine;
using Common;

namespace Actor
{
    /// <summary>
    /// 属性参数
    /// </summary>
    public class BossProFactor
    {
        /// <summary>
        /// 初始生命
        /// </summary>
        float m_BaseHp;

        /// <summary>
        /// 基础攻击
        /// </summary>
        float m_BaseAtk;

        /// <summary>
        /// 基础防御
        /// </summary>
        float m_BaseDef;

        /// <summary>
        /// 生命成长
        /// </summary>
        float m_HpGrow;

        /// <summary>
        /// 攻击成长
        /// </summary>
        float m_AtkGrow;

        /// <summary>
        /// 防御成长
        /// </summary>
        float m_DefGrow;

        /// <summary>
        /// 移动速度
        /// </summary>
        float m_MoveSpeed;

        /// <summary>
        /// 攻击速度
        /// </summary>
        float m_AtkSpeed;

        /// <summary>
        /// 攻击范围
        /// </summary>
        float m_AtkRange;

        /// <summary>
        /// 视野范围
        /// </summary>
        float m_ViewRange;

        /// <summary>
        /// Each value is parsed in turn, so content that fails to parse throws here and leaves that
        /// field and the later ones unchanged.
        /// </summary>
        public void Init()
        {
            m_BaseHp = GetValue("Boss_BaseHp");
            m_BaseAtk = GetValue("Boss_BaseAtk");
            m_BaseDef = GetValue("Boss_BaseDef");

            m_HpGrow = GetValue("Boss_HpGrow");
            m_AtkGrow = GetValue("Boss_AtkGrow");
            m_DefGrow = GetValue("Boss_DefGrow");

            m_MoveSpeed = GetValue("Boss_MoveSpeed");
            m_AtkSpeed = GetValue("Boss_AtkSpeed");

            // Attack range uses the key Boss_AttackRange, though the field is named with Atk.
            m_AtkRange = GetValue("Boss_AttackRange");
            m_ViewRange = GetValue("Boss_ViewRange");
        }

        float GetValue(string key)
        {
            GameSettingLO lo = GameSettingLO.Get(key);
            // Every boss value, including any whole number, goes through this float parse with the
            // invariant culture.
            return float.Parse(lo.Content, CultureInfo.InvariantCulture);
        }

        public float GetBaseHp()
        {
            return m_BaseHp;
        }

        public float GetBaseAtk()
        {
            return m_BaseAtk;
        }

        public float GetBaseDef()
        {
            return m_BaseDef;
        }

        /// <summary>
        /// Growth values are returned as stored; nothing here applies them to a level.
        /// </summary>
        public float GetHpGrow()
        {
            return m_HpGrow;
        }

        public float GetAtkGrow()
        {
            return m_AtkGrow;
        }

        public float GetDefGrow()
        {
            return m_DefGrow;
        }

        public float MoveSpeed
        {
            get
            {
                return m_MoveSpeed;
            }
        }

        public float AtkSpeed
        {
            get
            {
                return m_AtkSpeed;
            }
        }

        public float AtkRange
        {
            get
            {
                return m_AtkRange;
            }
        }

        public float ViewRange
        {
            get
            {
                return m_ViewRange;
            }
        }
    }
}
