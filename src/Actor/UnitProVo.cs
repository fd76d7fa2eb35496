/// <summary>
/// A unit's stats. Base*Ability are the abilities a resident was born with; the other abilities
/// are what it gained (in a resident's base stats) or the sum (in its final stats).
/// </summary>
public class UnitProVo
{
    public int Hp { get; set; }
    public int HpMax { get; set; }
    public int Atk { get; set; }
    public int Def { get; set; }
    public int BattleAbility { get; set; }
    public int WorkAbility { get; set; }
    public int ExploreAbility { get; set; }
    public int ResearchAbility { get; set; }
    public int BaseBattleAbility { get; set; }
    public int BaseWorkAbility { get; set; }
    public int BaseExploreAbility { get; set; }
    public int BaseResearchAbility { get; set; }
    public int Happiness { get; set; }
    public float MoveSpeed { get; set; }
    public float WorkSpeed { get; set; }
    public float ResearchSpeed { get; set; }
    public float AtkRange { get; set; }
    public float AtkSpeed { get; set; }
    public float SputterRange { get; set; }
}
