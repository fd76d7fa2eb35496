/// <summary>
/// Kinds of units in the map's unit registry.
/// </summary>
public enum UnitType
{
    All,
    Risker,
    Visitor,
    VisitorBus,
    WildEnemy,
    BattleEnemy,
    BattleBox,
    CaveSpawnEnemy,
    CenterBuild,
    DefenseBuild,
    CommonBuild,
}

/// <summary>
/// A unit's stats; also the events an actor sends when one changes (FallDown: a resident fell).
/// </summary>
public enum ActorProType
{
    Null,
    None = Null,
    Energy,
    Health,
    Satiation,
    Recreation,
    Happiness,
    Hp,
    HpMax,
    Atk,
    Def,
    MoveSpeed,
    AtkSpeed,
    AtkRange,
    SputterRange,
    FallDown,
}

/// <summary>
/// Animation states of a unit.
/// </summary>
public enum ActionType
{
    Idle,
    Attack,
    Walk,
    GunIdle,
    GunAttack,
    BombIdle,
    BombAttack,
    MeleeIdle,
    MeleeAttack,
    UpIdle,
    UpWalk,
    DownIdle,
    DownWalk,
}

/// <summary>
/// What a unit's actions are played for: Fight picks the weapon's actions.
/// </summary>
public enum ActionStateType
{
    Null,
    Fight,
}

/// <summary>
/// The state whose default ideas a unit chooses from. Reset sends a unit back to its default state.
/// </summary>
public enum IdeaStateType
{
    Null,
    None = Null,
    Idle,
    FallDown,
    BattleActor,
    Reset,
    Visitor,
    VisitorBus,
    WildEnemy,
    BattleEnemy,
    BattleBox,
    CaveSpawnEnemy,
}

/// <summary>
/// Feelings shown in the thinking bubble; the name is the sprite's name.
/// </summary>
public enum ActorFeelingType
{
    None,
    Happy,
    Hurt,
}

public enum BehaviourEventType
{
    Break,
    Complete,
}

public enum IdeaUpdateEventType
{
    Update,
    Cancel,
    Complete,
}

public enum RiskerModelEvent
{
}
