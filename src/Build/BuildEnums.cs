/// <summary>
/// Enumerations shared by the building, battle and job code: building and tool types, the model's
/// and a building's event names, and the kinds of HP bar, range, bullet, skill effect and job.
/// </summary>
public enum BuildType
{
    Wall,
    LightTower,
    ArrowTower,
    GunTower,
    CannonTower,
    HotelHigh,
    HotelLow,
    Rally,
    Home,
    Research,
    Cave,
    Decorate,
    Hotel,
    Recruit,
    Road,
    Dismantle,
    Move,
    Repair,
}

public enum BuildModelEventType
{
    AddBuild,
    RemoveBuild,
    AssignHome,
    CapacityUpdate,
    Dismantle,
    BuildUnlockUpdate,
    ProduceUnlockUpdate,
    AssignUpdate,
    AmountUpdate,
}

public enum BuildUpdateType
{
    CapacityUpdate,
    BindWorkerUpdate,
    ExportUpdate,
    CoolTimeStart,
    CoolTimeComplete,
    HpRate,
}

public enum HpBarType
{
    UnFlush,
}

/// <summary>
/// What a unit collider is: range handlers look only at the tags they care about.
/// </summary>
public enum TagType
{
    MapBuild,
    MapActor,
}

public enum RangeType
{
    View,
    Attack,
}

public enum RangeEventType
{
    Update,
}

public enum BulletType
{
    Arrow,
    Gun,
    Bomb,
}

public enum SkillEffectType
{
    Damage,
}

public enum JobType
{
    Null,
    /// <summary>
    /// None is an alias with the same value as Null, so the two compare equal.
    /// </summary>
    None = Null,
    Produce,
    Visitor,
    Cave,
}
