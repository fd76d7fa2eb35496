namespace jsonDataLo
{
    /// <summary>
    /// One reward as data: its type, the code of what it gives (an item's id) and the amount.
    /// </summary>
    public class RewardLo
    {
        public RewardType Type { get; set; }
        public int Code { get; set; }
        public int Amount { get; set; }
    }
}
