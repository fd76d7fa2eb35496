using System.Collections.Generic;

/// <summary>
/// A unit with stats, ideas and bubbles. It sends an event of a stat's type when the stat changes.
/// </summary>
public interface IActor : IEventListener<ActorProType>
{
    long Id { get; }
    string Name { get; }
    UnitType UnitType { get; }
    int Level { get; }
    UnitProVo BaseProVo { get; }
    UnitProVo ProVo { get; }
    IdeaStateType IdeaStateType { set; }
    int Happiness { set; }
    int Energy { get; set; }
    int Health { get; set; }
    int Satiation { get; set; }
    int Recreation { get; set; }
    int WorkTimes { get; }
    int Killed { get; }
    int GetUsingEquipFixPro(ActorProType type);
    int RankAtk();
    float GetNatureFixProRate(ActorProType type);
    int GetBuffFixPro(ActorProType type);
    Buffs.BuffParser GetBuffParser(string tag);
    List<string> GetBuffDesc(ActorProType type, bool isShowValue);
    Actor.RankConfigLO GetRankLo();
    void ThinkPop(ActorFeelingType type, float duration, float cd);
    void ChatPop(string info, float cd);
    void ClearPackage();
}
