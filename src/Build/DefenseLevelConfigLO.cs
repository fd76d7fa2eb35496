namespace Defense
{
    /// <summary>
    /// The costs and HP of a building by its level.
    /// </summary>
    public class DefenseLevelConfigLO : ConfigLO<int, DefenseLevelConfigLO>
    {
        public int Level;
        /// <summary>Daily upkeep.</summary>
        public int Maintain;
        public int Repair;
        public int BuildLevelCost;
        public int Hp;

        protected override int GetKey()
        {
            return Level;
        }
    }
}
