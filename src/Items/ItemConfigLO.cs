using System.Collections.Generic;

namespace Items
{
    /// <summary>
    /// An item: goods made by produce lines, or equipment with stats and durability.
    /// </summary>
    public class ItemConfigLO : ConfigLO<int, ItemConfigLO>
    {
        public int id;
        public string Name;
        public ItemType Type;
        public ItemMinorType MinorType;
        public int Quality;
        public int Level;
        public Dictionary<ActorProType, int> Pro;
        public int Durability;
        public string Desc;

        protected override int GetKey()
        {
            return id;
        }
    }
}
