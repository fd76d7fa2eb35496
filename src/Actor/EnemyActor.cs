/*
 * Creates wild enemies and tracks their HP. Create sets up one shared BossProFactor on first use.
 * It fills a new ActorVo with base stats and growth per level, then has ActorProUtils refresh the
 * stats for the level. Finally it spawns the prefab on the cell and registers the enemy with
 * MapManager. FixHp applies damage or healing and, at zero HP, unregisters and destroys the enemy.
 */
using Actor;
using UnityEngine;

/// <summary>
/// An enemy on the map: its stats are the Boss factors' base values grown to its level. It leaves
/// the map when its HP is gone.
/// </summary>
public class EnemyActor : MonoBehaviour, IUnit
{
    /// <summary>
    /// Shared by every enemy and built on the first Create call.
    /// </summary>
    static BossProFactor s_Factor;

    ActorVo m_Vo;
    Vector3 m_Position;

    const string ResName = "Enemy";

    /// <summary>
    /// Places a new enemy of that level on the cell.
    /// </summary>
    public static EnemyActor Create(Vector2Int isoPosition, int level)
    {
        if (s_Factor == null)
        {
            s_Factor = new BossProFactor();
            s_Factor.Init();
        }
        ActorVo vo = new ActorVo();
        vo.Id = Model<SystemModel, BaseModelEvent>.Instance.GetId(Model<MapModel, MapModelEventType>.Instance.ModelName);
        vo.Level = level;
        vo.ProVo.HpMax = Mathf.FloorToInt(s_Factor.GetBaseHp());
        vo.ProVo.Hp = vo.ProVo.HpMax;
        vo.ProVo.Atk = Mathf.FloorToInt(s_Factor.GetBaseAtk());
        vo.ProVo.Def = Mathf.FloorToInt(s_Factor.GetBaseDef());
        vo.ProVo.MoveSpeed = s_Factor.MoveSpeed;
        vo.ProVo.AtkSpeed = s_Factor.AtkSpeed;
        vo.ProVo.AtkRange = s_Factor.AtkRange;
        vo.GrowProVo.HpMax = Mathf.FloorToInt(s_Factor.GetHpGrow());
        vo.GrowProVo.Atk = Mathf.FloorToInt(s_Factor.GetAtkGrow());
        vo.GrowProVo.Def = Mathf.FloorToInt(s_Factor.GetDefGrow());
        // The growth step count is level minus one: 0 for a level 1 enemy, 4 for level 5.
        ActorProUtils.RefreshEnemyFinalBattlePro(vo, level - 1);

        GameObject go = (GameObject)Object.Instantiate(Singleton<GameResMgr>.Instance.GetPrefab(ResName, PrefabSubFolderName.Actors));
        EnemyActor enemy = go.GetComponent<EnemyActor>();
        enemy.m_Vo = vo;
        enemy.m_Position = Singleton<MapManager>.Instance.GetWorldPosition(isoPosition);
        go.transform.position = IsometricUtils.FixActorPositionZ(enemy.m_Position);
        MapUtils.AddUnitCollider(go, vo.Id, TagType.MapActor, 0.2f, 0.15f);
        Singleton<MapManager>.Instance.AddUnit(enemy, true);
        return enemy;
    }

    public ActorVo Vo => m_Vo;
    public long Id => m_Vo.Id;
    public UnitType UnitType => UnitType.WildEnemy;
    public Vector3 Position => m_Position;
    public bool IsDead => m_Vo.ProVo.Hp <= 0;
    public float PathDistance { get; set; }
    public RangeHandler ViewRangeHandler => null;

    public bool FixHp(int value)
    {
        // A dead enemy has already been removed, so further hits change nothing and still report
        // it dead.
        if (IsDead)
        {
            return true;
        }
        // FixValue takes 0 and HpMax as bounds on the sum, so 10 HP hit by -15 is meant to end at
        // 0, which IsDead then tests.
        m_Vo.ProVo.Hp = ActorProUtils.FixValue(m_Vo.ProVo.Hp + value, 0, m_Vo.ProVo.HpMax);
        if (IsDead)
        {
            Singleton<MapManager>.Instance.RemoveUnit(this);
            Destroy(gameObject);
        }
        return IsDead;
    }
}
