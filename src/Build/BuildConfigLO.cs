using System.Collections.Generic;

namespace Map
{
    /// <summary>
    /// A building, or a build tool (road, dismantle, move, repair), of the build menu.
    /// </summary>
    public class BuildConfigLO : ConfigLO<int, BuildConfigLO>
    {
        public int id;
        public string Name;
        public BuildType Type;
        public string PrefabName;
        public int Width;
        public int Height;
        /// <summary>The tips that show a marker over the building.</summary>
        public List<TipModelEventType> CareTipEvent;
        public bool IsConnectRoad;
        /// <summary>The produce lines (ProduceConfigLO ids).</summary>
        public List<int> Produces;
        public float DismantleTime;
        /// <summary>Buildings to unlock first.</summary>
        public List<int> Parents;
        public int ResearchCost;
        /// <summary>Explore level to the amount allowed from it on, lowest level first.</summary>
        public Dictionary<int, int> Limit;
        public int BuildCost;
        public float LevelCostRate;
        public bool IsDismantle;
        public BuildPageType PageType;
        public int Sort;
        // Towers
        public int Atk;
        public float AtkRange;
        public float AtkSpeed;
        public int SputterRange;

        protected override int GetKey()
        {
            return id;
        }
    }
}
