/// <summary>
/// Event types for the tip, visitor, wallet and user models; two are empty.
/// </summary>
public enum TipModelEventType
{
    Update,
    NewBuild,
}

public enum VisitorModelEventType
{
}

public enum WalletModelEvent
{
}

public enum UserModelEventType
{
    DateDayUpdate,
}
