/// <summary>
/// Battle stats: a building's HP by its level (DefenseLevelConfig), a tower's attack by its type
/// (the BuildConfig row of that type).
/// </summary>
public class BattleModel : Model<BattleModel, BaseModelEvent>
{
    public override string ModelName { get { return "BattleModel"; } }

    public override void InitModelCacheData()
    {
    }

    public UnitProVo GetBuildProVo(BuildType type, int level)
    {
        UnitProVo vo = new UnitProVo();
        Defense.DefenseLevelConfigLO levelLo = Defense.DefenseLevelConfigLO.Get(level);
        if (levelLo != null)
        {
            vo.HpMax = levelLo.Hp;
            vo.Hp = levelLo.Hp;
        }
        foreach (Map.BuildConfigLO lo in Map.BuildConfigLO.Dictionary.Values)
        {
            if (lo.Type == type)
            {
                vo.Atk = lo.Atk;
                vo.AtkRange = lo.AtkRange;
                vo.AtkSpeed = lo.AtkSpeed;
                vo.SputterRange = lo.SputterRange;
                break;
            }
        }
        return vo;
    }

    public override void SaveCacheData()
    {
    }
}
