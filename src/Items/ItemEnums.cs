/// <summary>
/// What an item is: equipment for a slot, or goods (Cargo) kept in a store.
/// </summary>
public enum ItemType
{
    Cargo,
    Weapon,
    Hat,
    Coat,
    Glove,
    Shoe,
    Necklace,
    Ring,
}

/// <summary>
/// A weapon's kind; None for other items.
/// </summary>
public enum ItemMinorType
{
    None,
    MeleeWeapon,
    GunWeapon,
    BombWeapon,
}
