namespace Actor
{
    /// <summary>
    /// A produce line: each work makes one ProduceItem until the store holds Capacity.
    /// </summary>
    public class ProduceConfigLO : ConfigLO<int, ProduceConfigLO>
    {
        public int id;
        public string Name;
        /// <summary>The produce line to unlock first.</summary>
        public int Parent;
        public int ResearchCost;
        /// <summary>Stat points a work costs the worker.</summary>
        public int CostFactor;
        public int ProduceItem;
        public int Capacity;

        protected override int GetKey()
        {
            return id;
        }
    }
}
