namespace Map
{
    /// <summary>
    /// The explore level reached with a number of enabled map parts (the key).
    /// </summary>
    public class ExploreRuleLO : ConfigLO<int, ExploreRuleLO>
    {
        public int id;
        public int Level;

        protected override int GetKey()
        {
            return id;
        }
    }
}
