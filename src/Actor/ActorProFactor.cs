/*
 * Holds the tuning numbers for risker actors, read from game settings. Every field stays zero
 * until Init runs, which fetches each value by a Risker_ key; happiness, nature count and the
 * ability ranges are parsed as integers and everything else as floats. Health, attack and defence
 * each get a base, a level growth factor and a fix factor. Work, explore and research each get an
 * ability range plus a base, factor, level growth factor and fix factor for speed. All properties
 * are read-only, so values change only when Init is called again.
 */
using System.Globalization;
using UnityEngine;
using Common;

namespace Actor
{
    /// <summary>
    /// 属性参数
    /// </summary>
    public class ActorProFactor
    {
        /// <summary>
        /// 初始化心情state
        /// </summary>
        int m_BaseHappiness;

        /// <summary>
        /// 初始生命
        /// </summary>
        float m_BaseHp;

        /// <summary>
        /// 生命提升Level系数
        /// </summary>
        float m_BaseHpGrowFactor;

        /// <summary>
        /// 修正值
        /// </summary>
        float m_HpFixFactor;

        /// <summary>
        /// 基础攻击
        /// </summary>
        float m_BaseAtk;

        /// <summary>
        /// Atk成长系数
        /// </summary>
        float m_BaseAtkGrowFactor;

        /// <summary>
        /// 修正值
        /// </summary>
        float m_AtkFixFactor;

        /// <summary>
        /// 基础防御
        /// </summary>
        float m_BaseDef;

        /// <summary>
        /// 防御成长系数
        /// </summary>
        float m_BaseDefGrowFactor;

        /// <summary>
        /// 修正值
        /// </summary>
        float m_DefFixFactor;

        /// <summary>
        /// 基础战力区间
        /// </summary>
        int m_BaseBattleAbilityMin;
        /// <summary>
        /// Max closes the range opened by the Min above; the two come from separate keys.
        /// </summary>
        int m_BaseBattleAbilityMax;

        /// <summary>
        /// 基础劳作能力区间
        /// </summary>
        int m_BaseWorkAbilityMin;
        /// <summary>
        /// Read from Risker_BaseWorkAbilityMin and Risker_BaseWorkAbilityMax and exposed as
        /// WorkAbilityMin and WorkAbilityMax, without the Base prefix.
        /// </summary>
        int m_BaseWorkAbilityMax;

        /// <summary>
        /// 劳作速度基本值
        /// </summary>
        float m_WorkSpeedBase;

        /// <summary>
        /// 劳作速度系数
        /// </summary>
        float m_WorkSpeedFactor;

        /// <summary>
        /// 劳作速度基础Level成长系数
        /// </summary>
        float m_WorkSpeedBaseGrowFactor;

        /// <summary>
        /// 修正值
        /// </summary>
        float m_WorkSpeedFixFactor;

        /// <summary>
        /// 基础探索能力区间
        /// </summary>
        int m_BaseExploreAbilityMin;
        /// <summary>
        /// Read from Risker_BaseExploreAbilityMax and exposed as ExploreAbilityMax.
        /// </summary>
        int m_BaseExploreAbilityMax;

        /// <summary>
        /// 探索速度基本值
        /// </summary>
        float m_ExploreSpeedBase;

        /// <summary>
        /// 探索速度系数
        /// </summary>
        float m_ExploreSpeedFactor;

        /// <summary>
        /// 探索速度基础Level成长系数
        /// </summary>
        float m_ExploreSpeedBaseGrowFactor;

        /// <summary>
        /// 修正值
        /// </summary>
        float m_ExploreSpeedFixFactor;

        /// <summary>
        /// 基础调查能力区间
        /// </summary>
        int m_BaseResearchAbilityMin;
        /// <summary>
        /// Read from Risker_BaseResearchAbilityMax and exposed as ResearchAbilityMax.
        /// </summary>
        int m_BaseResearchAbilityMax;

        /// <summary>
        /// 调查速度基本值
        /// </summary>
        float m_ResearchSpeedBase;

        /// <summary>
        /// 调查速度系数
        /// </summary>
        float m_ResearchSpeedFactor;

        /// <summary>
        /// 调查速度基础Level成长系数
        /// </summary>
        float m_ResearchSpeedBaseGrowFactor;

        /// <summary>
        /// 修正值
        /// </summary>
        float m_ResearchSpeedFixFactor;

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
        /// 性格数目
        /// </summary>
        int m_NatureCount;

        /// <summary>
        /// Values are assigned in the order below. Content that fails to parse throws out of Init,
        /// leaving that field and every later one at its previous value, which is zero on the first
        /// call.
        /// </summary>
        public void Init()
        {
            // Happiness is an integer setting, unlike the health, attack and defence numbers that
            // follow.
            m_BaseHappiness = GetIntValue("Risker_BaseHappiness");

            // Health comes as three floats: base value, level growth factor and fix factor. Attack
            // and defence below follow the same layout.
            m_BaseHp = GetFloatValue("Risker_BaseHp");
            m_BaseHpGrowFactor = GetFloatValue("Risker_BaseHpGrowFactor");
            m_HpFixFactor = GetFloatValue("Risker_HpFixFactor");

            m_BaseAtk = GetFloatValue("Risker_BaseAtk");
            m_BaseAtkGrowFactor = GetFloatValue("Risker_BaseAtkGrowFactor");
            m_AtkFixFactor = GetFloatValue("Risker_AtkFixFactor");

            m_BaseDef = GetFloatValue("Risker_BaseDef");
            m_BaseDefGrowFactor = GetFloatValue("Risker_BaseDefGrowFactor");
            m_DefFixFactor = GetFloatValue("Risker_DefFixFactor");

            // Ability ranges are whole numbers; the speed numbers that follow each range are
            // floats.
            m_BaseBattleAbilityMin = GetIntValue("Risker_BaseBattleAbilityMin");
            m_BaseBattleAbilityMax = GetIntValue("Risker_BaseBattleAbilityMax");

            m_BaseWorkAbilityMin = GetIntValue("Risker_BaseWorkAbilityMin");
            m_BaseWorkAbilityMax = GetIntValue("Risker_BaseWorkAbilityMax");

            // Work speed uses four floats in base, factor, level growth, fix order, and explore
            // and research repeat that order below.
            m_WorkSpeedBase = GetFloatValue("Risker_WorkSpeedBase");
            m_WorkSpeedFactor = GetFloatValue("Risker_WorkSpeedFactor");
            m_WorkSpeedBaseGrowFactor = GetFloatValue("Risker_WorkSpeedBaseGrowFactor");
            m_WorkSpeedFixFactor = GetFloatValue("Risker_WorkSpeedFixFactor");

            m_BaseExploreAbilityMin = GetIntValue("Risker_BaseExploreAbilityMin");
            m_BaseExploreAbilityMax = GetIntValue("Risker_BaseExploreAbilityMax");
            m_ExploreSpeedBase = GetFloatValue("Risker_ExploreSpeedBase");
            m_ExploreSpeedFactor = GetFloatValue("Risker_ExploreSpeedFactor");
            m_ExploreSpeedBaseGrowFactor = GetFloatValue("Risker_ExploreSpeedBaseGrowFactor");
            m_ExploreSpeedFixFactor = GetFloatValue("Risker_ExploreSpeedFixFactor");

            m_BaseResearchAbilityMin = GetIntValue("Risker_BaseResearchAbilityMin");
            m_BaseResearchAbilityMax = GetIntValue("Risker_BaseResearchAbilityMax");
            m_ResearchSpeedBase = GetFloatValue("Risker_ResearchSpeedBase");
            m_ResearchSpeedFactor = GetFloatValue("Risker_ResearchSpeedFactor");
            m_ResearchSpeedBaseGrowFactor = GetFloatValue("Risker_ResearchSpeedBaseGrowFactor");
            m_ResearchSpeedFixFactor = GetFloatValue("Risker_ResearchSpeedFixFactor");

            // Movement and attack speed are single floats with no growth or fix factor.
            m_MoveSpeed = GetFloatValue("Risker_MoveSpeed");
            m_AtkSpeed = GetFloatValue("Risker_AtkSpeed");

            // The key for attack range is spelled Risker_AttackRange, while the field and property
            // use Atk.
            m_AtkRange = GetFloatValue("Risker_AttackRange");
            m_ViewRange = GetFloatValue("Risker_ViewRange");
            m_NatureCount = GetIntValue("Risker_NatureCount");
        }

        /// <summary>
        /// Decimals in the settings content are read with the invariant culture, so they are
        /// written with a point whatever the machine's locale.
        /// </summary>
        int GetIntValue(string key)
        {
            // int.Parse with no culture argument accepts only whole-number content such as 80;
            // content like 80.5 throws a FormatException.
            GameSettingLO lo = GameSettingLO.Get(key);
            return int.Parse(lo.Content);
        }

        float GetFloatValue(string key)
        {
            GameSettingLO lo = GameSettingLO.Get(key);
            // Because the invariant culture is used, content written as 1,5 is not read as one and
            // a half.
            return float.Parse(lo.Content, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Every getter below only returns its field, so each reads zero until Init has run.
        /// </summary>
        public int BaseHappiness
        {
            get
            {
                return m_BaseHappiness;
            }
        }

        /// <summary>
        /// Health base, growth and fix factor are returned separately, with no level applied here.
        /// </summary>
        public float BaseHp
        {
            get
            {
                return m_BaseHp;
            }
        }

        public float BaseHpGrowFactor
        {
            get
            {
                return m_BaseHpGrowFactor;
            }
        }

        public float HpFixFactor
        {
            get
            {
                return m_HpFixFactor;
            }
        }

        public float BaseAtk
        {
            get
            {
                return m_BaseAtk;
            }
        }

        public float BaseAtkGrowFactor
        {
            get
            {
                return m_BaseAtkGrowFactor;
            }
        }

        public float AtkFixFactor
        {
            get
            {
                return m_AtkFixFactor;
            }
        }

        public float BaseDef
        {
            get
            {
                return m_BaseDef;
            }
        }

        public float BaseDefGrowFactor
        {
            get
            {
                return m_BaseDefGrowFactor;
            }
        }

        public float DefFixFactor
        {
            get
            {
                return m_DefFixFactor;
            }
        }

        /// <summary>
        /// BattleAbilityMin and BattleAbilityMax drop the Base prefix of their backing fields; the
        /// work, explore and research ability ranges below do the same.
        /// </summary>
        public int BattleAbilityMin
        {
            get
            {
                return m_BaseBattleAbilityMin;
            }
        }

        public int BattleAbilityMax
        {
            get
            {
                return m_BaseBattleAbilityMax;
            }
        }

        /// <summary>
        /// MoveSpeed through ViewRange return single floats read from keys of the same names under
        /// the Risker_ prefix, except AtkRange.
        /// </summary>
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

        /// <summary>
        /// NatureCount is parsed as an integer, so its setting must hold a whole number.
        /// </summary>
        public int NatureCount
        {
            get
            {
                return m_NatureCount;
            }
        }

        public int WorkAbilityMin
        {
            get
            {
                return m_BaseWorkAbilityMin;
            }
        }

        public int WorkAbilityMax
        {
            get
            {
                return m_BaseWorkAbilityMax;
            }
        }

        /// <summary>
        /// The four work speed values are passed through as read; nothing here combines them into a
        /// speed.
        /// </summary>
        public float WorkSpeedBase
        {
            get
            {
                return m_WorkSpeedBase;
            }
        }

        public float WorkSpeedFactor
        {
            get
            {
                return m_WorkSpeedFactor;
            }
        }

        public float WorkSpeedBaseGrowFactor
        {
            get
            {
                return m_WorkSpeedBaseGrowFactor;
            }
        }

        public float WorkSpeedFixFactor
        {
            get
            {
                return m_WorkSpeedFixFactor;
            }
        }

        /// <summary>
        /// The explore ability range getters return the Min and Max read from
        /// Risker_BaseExploreAbilityMin and Risker_BaseExploreAbilityMax.
        /// </summary>
        public int ExploreAbilityMin
        {
            get
            {
                return m_BaseExploreAbilityMin;
            }
        }

        public int ExploreAbilityMax
        {
            get
            {
                return m_BaseExploreAbilityMax;
            }
        }

        /// <summary>
        /// The explore speed getters mirror the work speed ones and read the Risker_ExploreSpeed
        /// keys.
        /// </summary>
        public float ExploreSpeedBase
        {
            get
            {
                return m_ExploreSpeedBase;
            }
        }

        public float ExploreSpeedFactor
        {
            get
            {
                return m_ExploreSpeedFactor;
            }
        }

        public float ExploreSpeedBaseGrowFactor
        {
            get
            {
                return m_ExploreSpeedBaseGrowFactor;
            }
        }

        public float ExploreSpeedFixFactor
        {
            get
            {
                return m_ExploreSpeedFixFactor;
            }
        }

        /// <summary>
        /// The research range and speed getters follow the same pattern as explore, over the
        /// Risker_BaseResearchAbility and Risker_ResearchSpeed keys.
        /// </summary>
        public int ResearchAbilityMin
        {
            get
            {
                return m_BaseResearchAbilityMin;
            }
        }

        public int ResearchAbilityMax
        {
            get
            {
                return m_BaseResearchAbilityMax;
            }
        }

        public float ResearchSpeedBase
        {
            get
            {
                return m_ResearchSpeedBase;
            }
        }

        public float ResearchSpeedFactor
        {
            get
            {
                return m_ResearchSpeedFactor;
            }
        }

        public float ResearchSpeedBaseGrowFactor
        {
            get
            {
                return m_ResearchSpeedBaseGrowFactor;
            }
        }

        public float ResearchSpeedFixFactor
        {
            get
            {
                return m_ResearchSpeedFixFactor;
            }
        }
    }
}
