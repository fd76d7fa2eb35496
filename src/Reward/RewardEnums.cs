/// <summary>
/// What a reward gives. Its name is the key of its RewardNameLO row.
/// </summary>
public enum RewardType
{
    Null,
    Gold,
    Gem,
    ActorGold,
    ActorLevel,
    Research,
    ActorItem,
}

/// <summary>
/// Who a reward goes to: the player's wallet or each resident.
/// </summary>
public enum RewardTargetType
{
    Player,
    Risker,
}

/// <summary>
/// The look of a reward pop over a place.
/// </summary>
public enum RewardPopType
{
    Null,
    ActorGold,
    Gold,
    Level,
    Research,
    Cargo,
    EquipMelee,
    EquipGun,
    EquipBomb,
    BreakMelee,
    BreakGun,
    BreakBomb,
    EquipHat,
    BreakHat,
    EquipCoat,
    BreakCoat,
    EquipGlove,
    BreakGlove,
    EquipShoe,
    BreakShoe,
    EquipNecklace,
    BreakNecklace,
    EquipRing,
    BreakRing,
}

/// <summary>
/// The player's buffs on the rewards of each wallet currency.
/// </summary>
public enum PlayerBuffType
{
    PlayerGem,
    PlayerGold,
    PlayerResearch,
}

public enum PlayerBuffModelEventType
{
}
