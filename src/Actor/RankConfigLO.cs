namespace Actor
{
    /// <summary>
    /// A resident's rank: its bonuses and what the next rank asks. The last rank has WorkTimes equal
    /// to MaxWorkTimes.
    /// </summary>
    public class RankConfigLO : ConfigLO<int, RankConfigLO>
    {
        public int id;
        public string Name;
        public string Flag;
        public int Atk;
        public float WorkSpeed;
        public int WorkTimes;
        public int MaxWorkTimes;
        public int Killed;

        protected override int GetKey()
        {
            return id;
        }
    }
}
