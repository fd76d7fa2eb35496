namespace Common
{
    /// <summary>
    /// The side a unit fights for.
    /// </summary>
    public enum ForceType
    {
        Enemy,
        Friend,
    }
}
