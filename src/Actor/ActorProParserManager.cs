/*
 * Reads one stat of an actor as an int, chosen by its type. The four needs (energy, health,
 * satiation, recreation) come from the actor's own properties. The battle stats come from its
 * ProVo, with the float ones floored.
 */
using UnityEngine;

/// <summary>
/// Reads an actor's stat by its type; speeds and ranges are floored to whole numbers.
/// </summary>
public class ActorProParserManager : Singleton<ActorProParserManager>
{
    public int GetPro(IActor actor, ActorProType type)
    {
        UnitProVo pro = actor.ProVo;
        switch (type)
        {
            case ActorProType.Energy:
                return actor.Energy;
            case ActorProType.Health:
                return actor.Health;
            case ActorProType.Satiation:
                return actor.Satiation;
            case ActorProType.Recreation:
                return actor.Recreation;
            case ActorProType.Happiness:
                return pro.Happiness;
            case ActorProType.Hp:
                return pro.Hp;
            case ActorProType.HpMax:
                return pro.HpMax;
            case ActorProType.Atk:
                return pro.Atk;
            case ActorProType.Def:
                return pro.Def;
            case ActorProType.MoveSpeed:
                // Flooring drops the fraction, so a move speed of 2.7 reads as 2.
                return Mathf.FloorToInt(pro.MoveSpeed);
            case ActorProType.AtkSpeed:
                return Mathf.FloorToInt(pro.AtkSpeed);
            case ActorProType.AtkRange:
                return Mathf.FloorToInt(pro.AtkRange);
            case ActorProType.SputterRange:
                return Mathf.FloorToInt(pro.SputterRange);
        }
        // Types with no case above, such as Null and FallDown, throw instead of giving a default.
        throw new System.ArgumentException("No stat of type " + type);
    }
}
