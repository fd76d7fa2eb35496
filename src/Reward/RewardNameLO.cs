namespace Rewards
{
    /// <summary>
    /// The shown name of a reward type, keyed by the RewardType's name.
    /// </summary>
    public class RewardNameLO : ConfigLO<string, RewardNameLO>
    {
        public string Key;
        public string Name;

        protected override string GetKey()
        {
            return Key;
        }
    }
}
