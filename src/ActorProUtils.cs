/*
 * Static helpers for residents and other actors: they clamp values, test a property against a
 * configured comparison, rebuild derived stats, pick animation actions by weapon or facing, order
 * residents for battle or work, build reward pop-up arguments and compose tooltip text. The stat
 * refreshes read actor.BaseProVo, the actor's level and the shared ActorProFactor from the
 * RiskerModel instance, and write the results into actor.ProVo in place. Because of that, the four
 * ability totals must be rebuilt before the values that read them. Text comes from LaMgr.GetLa
 * keys or inline format strings. Units are looked up by id through the MapManager singleton, and
 * the tooltip helpers return null when a unit is not found.
 */
using M0_BattleSystem;
using Actors;
using Items;
using Vehicles;
using TowerCore;
using UnityEngine;
using System;
using System.Collections.Generic;
using BaseUtil;
using Ai;
using Battles;
using Common.GameCore;
using System.Linq;
using Items.Weapons;
using Buffs;
using Actor;

/// <summary>
/// 小人工具方法
/// </summary>
public class ActorProUtils
{
    /// <summary>
    /// Buff tag strings named after four of the ActorProType properties.
    /// </summary>
    public const string HealthBuffTag = "Health";
    public const string EnergyBuffTag = "Energy";
    public const string SatiationBuffTag = "Satiation";
    public const string RecreationBuffTag = "Recreation";

    /// <summary>
    /// 修复数值
    /// </summary>
    public static int FixValue(int value, int min, int max)
    {
        // Clamps into [min, max]; max is applied last, so when min exceeds max the result is max,
        // e.g. FixValue(5, 10, 3) goes Max(5, 10) = 10, then Min(10, 3) = 3.
        value = Mathf.Max(value, min);
        value = Mathf.Min(value, max);
        return value;
    }

    /// <summary>
    /// 修复数值
    /// </summary>
    public static float FixValue(float value, float min, float max)
    {
        // Same clamp for floats: 0.5 with range 1 to 2 becomes 1, and 2.5 becomes 2.
        value = Mathf.Max(value, min);
        value = Mathf.Min(value, max);
        return value;
    }

    /// <summary>
    /// 检查角色的属性条件
    /// </summary>
    public static bool CheckProCondition(IActor actor, ActorProType type, Actor.IdeaParserConfigLO parserLo, int fixValue)
    {
        // A Null property type or a missing comparison operator means there is no condition, so
        // the check passes.
        if (type == ActorProType.Null)
        {
            return true;
        }
        if (parserLo.Expression == null)
        {
            return true;
        }
        // The threshold is the configured value shifted by fixValue, e.g. Value 50 with fixValue
        // -10 compares the property against 40.
        int pro = Singleton<ActorProParserManager>.Instance.GetPro(actor, type);
        int parserValue = parserLo.Value + fixValue;
        bool res = false;
        // The equality operators compare upper-cased string forms, which for two ints matches
        // numeric equality; the ordering operators parse the property back to a float. An operator
        // outside these six leaves res false.
        switch (parserLo.Expression)
        {
            case "==":
                res = pro.ToString().ToUpper().Equals(parserValue.ToString().ToUpper());
                break;
            case "!=":
                res = !pro.ToString().ToUpper().Equals(parserValue.ToString().ToUpper());
                break;
            case "<":
                res = float.Parse(pro.ToString()) < parserValue;
                break;
            case "<=":
                res = float.Parse(pro.ToString()) <= parserValue;
                break;
            case ">":
                res = float.Parse(pro.ToString()) > parserValue;
                break;
            case ">=":
                res = float.Parse(pro.ToString()) >= parserValue;
                break;
        }
        return res;
    }

    /// <summary>
    /// Returns null for a null or empty list and the only entry for a one-item list; otherwise it
    /// uses the index RandomUtils.GetRandom returns for bounds 0 and Count - 1.
    /// </summary>
    public static string GetRandomFeeling(List<string> list)
    {
        if (list == null || list.Count == 0)
        {
            return null;
        }
        if (list.Count == 1)
        {
            return list[0];
        }
        int ret = RandomUtils.GetRandom(0, list.Count - 1);
        return list[ret];
    }

    public static string GetTypeName(ActorProType type)
    {
        // Hp and HpMax share one localized label; any type not listed yields an empty string.
        switch (type)
        {
            case ActorProType.Energy:
                return LaMgr.GetLa("Resident_Pro_Energy");
            case ActorProType.Health:
                return LaMgr.GetLa("Resident_Pro_Health");
            case ActorProType.Satiation:
                return LaMgr.GetLa("Resident_Pro_Satiation");
            case ActorProType.Recreation:
                return LaMgr.GetLa("Resident_Pro_Recreation");
            case ActorProType.Happiness:
                return LaMgr.GetLa("Resident_Pro_Happiness");
            case ActorProType.Hp:
            case ActorProType.HpMax:
                return LaMgr.GetLa("Resident_Pro_Hp");
            case ActorProType.Atk:
                return LaMgr.GetLa("Resident_Pro_Atk");
            case ActorProType.Def:
                return LaMgr.GetLa("Resident_Pro_Def");
            case ActorProType.MoveSpeed:
                return LaMgr.GetLa("Resident_Pro_MoveSpeed");
            case ActorProType.AtkSpeed:
                return LaMgr.GetLa("Resident_Pro_AtkSpeed");
            case ActorProType.AtkRange:
                return LaMgr.GetLa("Resident_Pro_AtkRange");
            case ActorProType.SputterRange:
                return LaMgr.GetLa("Resident_Pro_SputterRange");
        }
        return "";
    }

    /// <summary>
    /// Rebuilds a resident's derived stats in ProVo. Each combat stat is a base, plus a growth term
    /// times (level - 1), so level 1 gets only the base, plus a term for ability above the base
    /// ability, plus equipment bonuses. The ability totals are written first because every later
    /// stat reads them.
    /// </summary>
    public static void RefreshResidentPro(IActor actor)
    {
        UnitProVo proBase = actor.BaseProVo;
        UnitProVo pro = actor.ProVo;
        pro.BattleAbility = proBase.BaseBattleAbility + proBase.BattleAbility;
        pro.WorkAbility = proBase.BaseWorkAbility + proBase.WorkAbility;
        pro.ExploreAbility = proBase.BaseExploreAbility + proBase.ExploreAbility;
        pro.ResearchAbility = proBase.BaseResearchAbility + proBase.ResearchAbility;
        int level = actor.Level;
        // The Hp ratio is taken before HpMax is overwritten so Hp keeps its proportion, with a
        // zero HpMax or Hp read as 1. Example: Hp 50 of 100 is 0.5, and a new HpMax of 120 gives
        // Hp 60; Hp 0 of 100 gives 0.01, and the new Hp is RoundToInt(1.2) = 1.
        int hpMax = pro.HpMax == 0 ? 1 : pro.HpMax;
        float hpRate = (pro.Hp == 0 ? 1 : pro.Hp) / (float)hpMax;
        ActorProFactor factor = Model<RiskerModel, RiskerModelEvent>.Instance.ProFactor;
        pro.HpMax = Mathf.FloorToInt(factor.BaseHp + factor.BaseHpGrowFactor * (level - 1) +
            factor.HpFixFactor * (pro.BattleAbility - proBase.BaseBattleAbility) + actor.GetUsingEquipFixPro(ActorProType.HpMax));
        pro.Hp = Mathf.RoundToInt(pro.HpMax * hpRate);
        // Attack also adds the actor's RankAtk bonus, which Hp and Def do not receive.
        pro.Atk = Mathf.FloorToInt(factor.BaseAtk + factor.BaseAtkGrowFactor * (level - 1) +
            factor.AtkFixFactor * (pro.BattleAbility - proBase.BaseBattleAbility) + actor.GetUsingEquipFixPro(ActorProType.Atk) + actor.RankAtk());
        pro.Def = Mathf.FloorToInt(factor.BaseDef + factor.BaseDefGrowFactor * (level - 1) +
            factor.DefFixFactor * (pro.BattleAbility - proBase.BaseBattleAbility) + actor.GetUsingEquipFixPro(ActorProType.Def));

        // Move speed scales the factor's base speed by one plus the explore bonus divided by
        // ExploreSpeedFactor; work and research speeds are that bonus ratio alone, with no base
        // multiplier.
        pro.MoveSpeed = factor.MoveSpeed * (1 + (factor.ExploreSpeedBase + factor.ExploreSpeedBaseGrowFactor * (level - 1) +
            factor.ExploreSpeedFixFactor * (pro.ExploreAbility - proBase.BaseExploreAbility)) / factor.ExploreSpeedFactor);
        pro.WorkSpeed = (factor.WorkSpeedBase + factor.WorkSpeedBaseGrowFactor * (level - 1) +
            factor.WorkSpeedFixFactor * (pro.WorkAbility - proBase.BaseWorkAbility)) / factor.WorkSpeedFactor;
        pro.ResearchSpeed = (factor.ResearchSpeedBase + factor.ResearchSpeedBaseGrowFactor * (level - 1) +
            factor.ResearchSpeedFixFactor * (pro.ResearchAbility - proBase.BaseResearchAbility)) / factor.ResearchSpeedFactor;

        // Happiness is the base value, plus the nature rate applied to it and floored, plus buff
        // bonuses, e.g. base 40 with rate 0.25 and buff 5 gives 40 + 10 + 5 = 55.
        actor.Happiness = proBase.Happiness + Mathf.FloorToInt(proBase.Happiness * actor.GetNatureFixProRate(ActorProType.Happiness)) + actor.GetBuffFixPro(ActorProType.Happiness);

        // An equipment attack range of 0 falls back to the factor's default range; sputter range
        // has no such fallback and is 0 when equipment adds none.
        int atkRange = actor.GetUsingEquipFixPro(ActorProType.AtkRange);
        pro.AtkRange = atkRange == 0 ? factor.AtkRange : atkRange;
        pro.SputterRange = actor.GetUsingEquipFixPro(ActorProType.SputterRange);
    }

    /// <summary>
    /// Recomputes only MoveSpeed with the full refresh's formula; it reads the ExploreAbility
    /// already stored in ProVo, so ability changes show up only after RefreshResidentPro has summed
    /// them.
    /// </summary>
    public static void RefreshResidentMoveSpeed(IActor actor)
    {
        UnitProVo proBase = actor.BaseProVo;
        UnitProVo pro = actor.ProVo;
        ActorProFactor factor = Model<RiskerModel, RiskerModelEvent>.Instance.ProFactor;
        int level = actor.Level;
        pro.MoveSpeed = factor.MoveSpeed * (1 + (factor.ExploreSpeedBase + factor.ExploreSpeedBaseGrowFactor * (level - 1) +
            factor.ExploreSpeedFixFactor * (pro.ExploreAbility - proBase.BaseExploreAbility)) / factor.ExploreSpeedFactor);
    }

    /// <summary>
    /// Recomputes only WorkSpeed from the WorkAbility already stored in ProVo, using the full
    /// refresh's formula.
    /// </summary>
    public static void RefreshResidentWorkSpeed(IActor actor)
    {
        UnitProVo proBase = actor.BaseProVo;
        UnitProVo pro = actor.ProVo;
        ActorProFactor factor = Model<RiskerModel, RiskerModelEvent>.Instance.ProFactor;
        int level = actor.Level;
        pro.WorkSpeed = (factor.WorkSpeedBase + factor.WorkSpeedBaseGrowFactor * (level - 1) +
            factor.WorkSpeedFixFactor * (pro.WorkAbility - proBase.BaseWorkAbility)) / factor.WorkSpeedFactor;
    }

    /// <summary>
    /// Recomputes only ResearchSpeed from the stored ResearchAbility, using the full refresh's
    /// formula.
    /// </summary>
    public static void RefreshResidentResearchSpeed(IActor actor)
    {
        UnitProVo proBase = actor.BaseProVo;
        UnitProVo pro = actor.ProVo;
        ActorProFactor factor = Model<RiskerModel, RiskerModelEvent>.Instance.ProFactor;
        int level = actor.Level;
        pro.ResearchSpeed = (factor.ResearchSpeedBase + factor.ResearchSpeedBaseGrowFactor * (level - 1) +
            factor.ResearchSpeedFixFactor * (pro.ResearchAbility - proBase.BaseResearchAbility)) / factor.ResearchSpeedFactor;
    }

    /// <summary>
    /// Recomputes happiness alone from the same base, nature-rate and buff terms as the full
    /// refresh and stores it in ProVo.Happiness.
    /// </summary>
    public static void RefreshResidentHappiness(IActor actor)
    {
        UnitProVo proBase = actor.BaseProVo;
        actor.ProVo.Happiness = proBase.Happiness + Mathf.FloorToInt(proBase.Happiness * actor.GetNatureFixProRate(ActorProType.Happiness)) + actor.GetBuffFixPro(ActorProType.Happiness);
    }


    /// <summary>
    /// Raises an enemy's HpMax, Atk and Def by its per-level growth times addLevel and keeps the Hp
    /// ratio. Example: Hp 30 of 60 with HpMax growth 10 and addLevel 2 gives HpMax 80 and Hp
    /// (int)(80 * 0.5) = 40; the cast truncates any fraction.
    /// </summary>
    public static void RefreshEnemyFinalBattlePro(ActorVo vo, int addLevel)
    {
        UnitProVo growProVo = vo.GrowProVo;
        UnitProVo pro = vo.ProVo;
        // A negative Hp gives a ratio clamped to 0, so the raised Hp is then 0.
        float hpRatio = Mathf.Max(0, pro.Hp / (float)pro.HpMax);
        pro.HpMax = pro.HpMax + growProVo.HpMax * addLevel;
        pro.Hp = (int)(pro.HpMax * hpRatio);
        pro.Atk = pro.Atk + growProVo.Atk * addLevel;
        pro.Def = pro.Def + growProVo.Def * addLevel;
    }

    /// <summary>
    /// Returns the stored nature rate for the type plus add, or add alone when the store is null or
    /// lacks the type, e.g. a stored 0.2 with add 1 gives 1.2.
    /// </summary>
    private static float GetNatureFixValue(Dictionary<ActorProType, float> natureFixProStore, ActorProType type, int add)
    {
        if (natureFixProStore == null)
        {
            return add;
        }
        if (natureFixProStore.ContainsKey(type))
        {
            return natureFixProStore[type] + add;
        }
        return add;
    }

    public static ActionType GetRiskerAction(ActionStateType state, ActionType action, ItemMinorType weaponType)
    {
        // Weapon-specific actions apply only in the Fight state; outside it, or with any weapon
        // type other than the three handled, the action goes through GetCommonAction, which
        // returns it unchanged.
        if (state == ActionStateType.Fight)
        {
            switch (weaponType)
            {
                case ItemMinorType.MeleeWeapon:
                    return GetMeleeAction(action);
                case ItemMinorType.GunWeapon:
                    return GetGunAction(action);
                case ItemMinorType.BombWeapon:
                    return GetBombAction(action);
            }
        }
        return GetCommonAction(action);
    }

    private static ActionType GetGunAction(ActionType action)
    {
        // Only Idle and Attack have gun variants and every other action is returned as given; the
        // bomb and melee mappers below follow the same rule.
        switch (action)
        {
            case ActionType.Idle:
                return ActionType.GunIdle;
            case ActionType.Attack:
                return ActionType.GunAttack;
        }
        return action;
    }

    private static ActionType GetBombAction(ActionType action)
    {
        switch (action)
        {
            case ActionType.Idle:
                return ActionType.BombIdle;
            case ActionType.Attack:
                return ActionType.BombAttack;
        }
        return action;
    }

    private static ActionType GetMeleeAction(ActionType action)
    {
        switch (action)
        {
            case ActionType.Idle:
                return ActionType.MeleeIdle;
            case ActionType.Attack:
                return ActionType.MeleeAttack;
        }
        return action;
    }

    public static ActionType GetCommonAction(ActionType action)
    {
        return action;
    }

    /// <summary>
    /// Ordering checks for battle candidates. SortResidentList treats the last check as the primary
    /// key, so residents without a battle task come first and, among them, residents with a home.
    /// </summary>
    static List<Func<RiskerVo, bool>> m_CheckValidToBattleFunc = new List<Func<RiskerVo, bool>>
    {
        (e) => { return IsResidentHasHome(e); },
        (e) => { return IsResidentDoNotHasBattleTask(e); }
    };

    /// <summary>
    /// Single ordering check for workers: residents with a home are placed ahead of those without.
    /// </summary>
    static List<Func<RiskerVo, bool>> m_CheckValidWorkerFunc = new List<Func<RiskerVo, bool>>
    {
        (e) => { return IsResidentHasHome(e); } //必须要有家才能工作
    };
    /// <summary>
    /// 获得探索队可上阵的角色
    /// </summary>
    public static List<RiskerVo> GetValidBattleActorList()
    {
        // Collects every resident whose RiskerVo exists. The checks only reorder the list and
        // remove no one, so callers still see homeless or already deployed residents at the end.
        List<RiskerVo> res = new List<RiskerVo>();
        var allResList = Model<RiskerModel, RiskerModelEvent>.Instance.GetResidentList();
        if (allResList != null && allResList.Count > 0)
        {
            for (int i = 0; i < allResList.Count; i++)
            {
                var vo = Model<RiskerModel, RiskerModelEvent>.Instance.GetRiskerVo(allResList[i]);
                if (vo != null)
                {
                    res.Add(vo);
                }
            }
        }
        return SortResidentList(res, m_CheckValidToBattleFunc);
    }

    private static bool IsResidentDoNotHasBattleTask(RiskerVo vo)
    {
        // A positive BattleIndex counts as already having a battle task; 0 or below counts as
        // free.
        if (vo.BattleIndex > 0)
        {
            return false;
        }
        return true;
    }

    private static bool IsResidentHasHome(RiskerVo vo)
    {
        // A Home of 0 or below counts as homeless.
        if (vo.Home > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获得有效的打工仔
    /// </summary>
    public static List<RiskerVo> GetValidWorkerList()
    {
        // Same collection as the battle list: ids with no RiskerVo are skipped, and everyone else
        // is kept and only reordered.
        List<RiskerVo> res = new List<RiskerVo>();
        var allResList = Model<RiskerModel, RiskerModelEvent>.Instance.GetResidentList();
        if (allResList != null && allResList.Count > 0)
        {
            for (int i = 0; i < allResList.Count; i++)
            {
                var vo = Model<RiskerModel, RiskerModelEvent>.Instance.GetRiskerVo(allResList[i]);
                if (vo != null)
                {
                    res.Add(vo);
                }
            }
        }
        return SortResidentList(res, m_CheckValidWorkerFunc);
    }

    /// <summary>
    /// 输出根据顺序的角色列表
    /// </summary>
    private static List<RiskerVo> SortResidentList(List<RiskerVo> actors, List<Func<RiskerVo, bool>> funcs)
    {
        // A null check list returns the input list itself rather than a copy.
        if (funcs == null)
        {
            return actors;
        }
        // Each pass is a stable OrderBy that gives passing residents key i and the rest
        // int.MaxValue, so later passes dominate and earlier ones only break ties. Example for
        // battle: A (home, in battle), B (no home, free) and C (home, free) become A, C, B after
        // the home pass, then C, B, A after the task pass.
        for (int i = 0; i < funcs.Count; i++)
        {
            Func<RiskerVo, bool> checkFunc = funcs[i];
            // ToList runs the sort inside this iteration; the lambda captures the shared loop
            // variable i, so deferred evaluation would make every key read the final value of i.
            actors = actors.OrderBy((e) => { if (checkFunc(e)) { return i; } return int.MaxValue; }).ToList();
        }
        return actors;
    }

    /// <summary>
    /// 获取小人的打工状态描述
    /// </summary>
    public static string GetWorkerStateDesc(ResidentActor resident)
    {
        // Priority: no home first, then the first assigned work's name, otherwise the unassigned
        // label.
        if (resident.Home <= 0)
        {
            return LaMgr.GetLa("Behaviour_NoHome");
        }
        if (resident.AssignWorks.Count > 0)
        {
            return resident.AssignWorks[0].Name;
        }
        return LaMgr.GetLa("Behaviour_Unassigned");
    }

    /// <summary>
    /// 获取小人的探索状态描述
    /// </summary>
    public static string GetToBattleResidentStateDesc(ResidentActor actor)
    {
        // Checked in priority order: homelessness, an active battle, the first assigned work, then
        // the idea state. States other than Null, Idle, FallDown and BattleActor give an empty
        // string.
        if (actor.Home <= 0)
        {
            return LaMgr.GetLa("Behaviour_NoHome");
        }
        if (actor.BattleIndex > 0)
        {
            return LaMgr.GetLa("Behaviour_Exploring");
        }
        if (actor.AssignWorks.Count > 0)
        {
            return actor.AssignWorks[0].Name;
        }
        switch (actor.IdeaStateType)
        {
            case IdeaStateType.Null:
            case IdeaStateType.Idle:
                return LaMgr.GetLa("Behaviour_Idle");
            case IdeaStateType.FallDown:
                return LaMgr.GetLa("Behaviour_FallDown");
            case IdeaStateType.BattleActor:
                return LaMgr.GetLa("Behaviour_Exploring");
        }
        return "";
    }

    /// <summary>
    /// 获取载具动作
    /// </summary>
    public static ActionType GetVehicleAction(ActionType action, DirectionType dir)
    {
        // Both up-facing diagonals map Idle and Walk to the Up variants, and both down-facing ones
        // map them to the Down variants; any other direction or action breaks out and returns the
        // action unchanged.
        switch (dir)
        {
            case DirectionType.RightUp:
            case DirectionType.LeftUp:
                switch (action)
                {
                    case ActionType.Idle:
                        return ActionType.UpIdle;
                    case ActionType.Walk:
                        return ActionType.UpWalk;
                }
                break;
            case DirectionType.RightDown:
            case DirectionType.LeftDown:
                switch (action)
                {
                    case ActionType.Idle:
                        return ActionType.DownIdle;
                    case ActionType.Walk:
                        return ActionType.DownWalk;
                }
                break;
        }
        return action;
    }

    /// <summary>
    /// Joins the names of the listed units with split and returns null for a null or empty list.
    /// The separator is added for every index after the first even when a unit is not found, so ids
    /// for A, a missing unit and C give A,,C.
    /// </summary>
    public static string GetActorsName(List<long> actors, string split = ",")
    {
        if (actors != null && actors.Count > 0)
        {
            string ret = "";
            for (int i = 0, len = actors.Count; i < len; i++)
            {
                if (i > 0)
                {
                    ret += split;
                }
                IActor vo = Singleton<MapManager>.Instance.GetUnit<IActor>(actors[i]);
                if (vo != null)
                {
                    ret += vo.Name;
                }
            }
            return ret;
        }
        return null;
    }


    public static RewardPopType GetPopRewardType(RewardType type, Items.ItemConfigLO itemLo = null, int value = 0)
    {
        // Only ActorItem looks at the item and value; reward types not listed give Null.
        switch (type)
        {
            case RewardType.ActorGold:
                return RewardPopType.ActorGold;
            case RewardType.Gold:
                return RewardPopType.Gold;
            case RewardType.ActorLevel:
                return RewardPopType.Level;
            case RewardType.Research:
                return RewardPopType.Research;
            case RewardType.ActorItem:
                return GetEquipRewardPopType(itemLo, value);
        }
        return RewardPopType.Null;
    }

    private static RewardPopType GetEquipRewardPopType(Items.ItemConfigLO itemLo, int value)
    {
        RewardPopType type = RewardPopType.Null;
        // A null item gives Null. For equipment, a positive value selects the Equip variant and
        // zero or below selects the Break variant, e.g. a gun with value -1 gives BreakGun. A
        // weapon whose minor type is none of the three stays Null, and non-equipment item types
        // become Cargo.
        if (itemLo != null)
        {
            var itemType = itemLo.Type;
            switch (itemType)
            {
                case ItemType.Weapon:
                    if (value > 0)
                    {
                        switch (itemLo.MinorType)
                        {
                            case ItemMinorType.MeleeWeapon:
                                type = RewardPopType.EquipMelee;
                                break;
                            case ItemMinorType.GunWeapon:
                                type = RewardPopType.EquipGun;
                                break;
                            case ItemMinorType.BombWeapon:
                                type = RewardPopType.EquipBomb;
                                break;
                        }
                    }
                    else
                    {
                        switch (itemLo.MinorType)
                        {
                            case ItemMinorType.MeleeWeapon:
                                type = RewardPopType.BreakMelee;
                                break;
                            case ItemMinorType.GunWeapon:
                                type = RewardPopType.BreakGun;
                                break;
                            case ItemMinorType.BombWeapon:
                                type = RewardPopType.BreakBomb;
                                break;
                        }
                    }

                    break;
                case ItemType.Hat:
                    type = value > 0 ? RewardPopType.EquipHat : RewardPopType.BreakHat;
                    break;
                case ItemType.Coat:
                    type = value > 0 ? RewardPopType.EquipCoat : RewardPopType.BreakCoat;
                    break;
                case ItemType.Glove:
                    type = value > 0 ? RewardPopType.EquipGlove : RewardPopType.BreakGlove;
                    break;
                case ItemType.Shoe:
                    type = value > 0 ? RewardPopType.EquipShoe : RewardPopType.BreakShoe;
                    break;
                case ItemType.Necklace:
                    type = value > 0 ? RewardPopType.EquipNecklace : RewardPopType.BreakNecklace;
                    break;
                case ItemType.Ring:
                    type = value > 0 ? RewardPopType.EquipRing : RewardPopType.BreakRing;
                    break;
                default:
                    type = RewardPopType.Cargo;
                    break;
            }
            return type;
        }
        return type;
    }

    public static RewardPopArgs GetRewardPopArgs(string id, RewardType type, int value, Items.ItemConfigLO itemLo = null)
    {
        var popType = GetPopRewardType(type, itemLo, value);
        // Returns null when no pop-up type applies or the value is 0; negative values are kept,
        // since for items they are what selects the Break types.
        if (popType != RewardPopType.Null && value != 0)
        {
            RewardPopArgs data = new RewardPopArgs();
            data.Value = value;
            data.Id = id;
            data.Type = popType;
            data.ItemLo = itemLo;
            return data;
        }
        return null;
    }

    /// <summary>
    /// Returns the description from the actor's buff parser for the tag, or null when the unit or
    /// the parser is not found.
    /// </summary>
    public static string GetProTips(long id, string tag)
    {
        IActor actor = Singleton<MapManager>.Instance.GetUnit<IActor>(id);
        if (actor != null)
        {
            Buffs.BuffParser parser = actor.GetBuffParser(tag);
            if (parser != null)
            {
                return parser.GetDesc(true);
            }
        }
        return null;
    }

    /// <summary>
    /// Joins the actor's happiness buff descriptions one per line, or returns null when the unit is
    /// not found or has none.
    /// </summary>
    public static string GetHappinessTips(long id)
    {
        IActor actor = Singleton<MapManager>.Instance.GetUnit<IActor>(id);
        if (actor != null)
        {
            List<string> descList = actor.GetBuffDesc(ActorProType.Happiness, true);
            if (descList != null && descList.Count > 0)
            {
                return string.Join("\n", descList);
            }
        }
        return null;
    }

    /// <summary>
    /// Builds rank tooltip text from the current rank's name, flag, attack bonus and work speed
    /// percent. While the current rank's WorkTimes differs from its MaxWorkTimes and the config has
    /// an entry at id + 1, it appends the next rank with the actor's work and kill counts against
    /// that rank's thresholds.
    /// </summary>
    public static string GetRankTips(long id)
    {
        IActor actor = Singleton<MapManager>.Instance.GetUnit<IActor>(id);
        if (actor != null)
        {
            var currentRank = actor.GetRankLo();
            var currentRankText = string.Format("军衔:{0}", currentRank.Name);
            var currentRankFlag = string.Format("\n{0}", ColorUtils.SetTextColor(currentRank.Flag, "#FFDD00"));
            var currentRankProAtk = ColorUtils.SetTextColor(string.Format("\n攻击力+{0}", currentRank.Atk), "#FFA200");
            // Work speed is shown as a floored percent, e.g. 0.25 becomes 25%.
            var currentRankProSpeed = ColorUtils.SetTextColor(string.Format("\n工作速度+{0}%", Mathf.FloorToInt(currentRank.WorkSpeed * 100)), "#FFA200");
            var res = currentRankText + currentRankFlag + currentRankProAtk + currentRankProSpeed;

            string next = "";
            if (currentRank.WorkTimes != currentRank.MaxWorkTimes)
            {
                var nextRank = Actor.RankConfigLO.Get(currentRank.id + 1);
                if (nextRank != null)
                {
                    var nextRankText = string.Format("\n\n下一级:{0}", nextRank.Name);
                    var nextRankFlag = string.Format("\n{0}", ColorUtils.SetTextColor(nextRank.Flag, "#FFDD00"));
                    var nextRankWork = string.Format("\n工作次数({0}/{1})", actor.WorkTimes, nextRank.WorkTimes);
                    var nextRankKill = string.Format("\n击杀怪物({0}/{1})", actor.Killed, nextRank.Killed);
                    var nextRankProAtk = ColorUtils.SetTextColor(string.Format("\n攻击力+{0}", nextRank.Atk), "#FFA200");
                    var nextRankProSpeed = ColorUtils.SetTextColor(string.Format("\n工作速度+{0}%", Mathf.FloorToInt(nextRank.WorkSpeed * 100)), "#FFA200");
                    next = nextRankText + nextRankFlag + nextRankWork + nextRankKill + nextRankProAtk + nextRankProSpeed;
                }
            }

            return res + next;
        }
        return null;
    }

    /// <summary>
    /// Picks the nearest living enemy in sight that has a path from the unit. It returns null
    /// when none qualifies.
    /// </summary>
    public static IUnit GetValidViewRangeEnemy(IUnit unit, UnitType type = UnitType.All)
    {
        // This count covers enemies of every unit type, while the target list below is filtered by
        // type, so the filtered list can still be empty.
        if (unit.ViewRangeHandler.GetEnemyCount(UnitType.All) > 0)
        {
            var enemies = unit.ViewRangeHandler.GetTargets(Common.ForceType.Enemy, type);
            if (enemies != null && enemies.Count > 0)
            {
                // Straight-line distance is written into each enemy's PathDistance, which changes
                // that field on the shared unit objects; SortUnitDistance orders by it.
                for (int i = 0; i < enemies.Count; i++)
                {
                    var enemy = enemies[i];
                    enemy.PathDistance = VectorUtils.Distance(unit.Position, enemy.Position);
                }
                enemies.Sort(SortUnitDistance);
                // Scans nearest first and returns the first enemy that is alive and gets a
                // non-null path, so the choice is the nearest reachable enemy by straight line,
                // not by path length; each candidate checked costs one path search.
                for (int i = 0; i < enemies.Count; i++)
                {
                    var enemy = enemies[i];
                    if (!enemy.IsDead)
                    {
                        var endPos = enemy.Position;
                        var path = Singleton<MapManager>.Instance.FindPath(unit.Position, endPos, true, true, true);
                        if (path != null)
                        {
                            return enemy;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Ascending comparator on PathDistance; equal distances return 0, and because List.Sort is not
    /// stable, tied units can come out in any order.
    /// </summary>
    public static int SortUnitDistance(IUnit a, IUnit b)
    {
        if (a.PathDistance < b.PathDistance)
        {
            return -1;
        }
        else if (a.PathDistance > b.PathDistance)
        {
            return 1;
        }
        return 0;
    }

}
