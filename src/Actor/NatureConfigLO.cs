using System.Collections.Generic;

namespace Actor
{
    /// <summary>
    /// A resident's nature: it replaces the condition value, rate and priority of one idea parser
    /// (Parser, an IdeaParserConfigLO id) and adds rates to stats (Pro).
    /// </summary>
    public class NatureConfigLO : ConfigLO<int, NatureConfigLO>
    {
        public int id;
        public int Parser;
        public int Value;
        public float Rate;
        public int Priority;
        public Dictionary<ActorProType, float> Pro;

        protected override int GetKey()
        {
            return id;
        }
    }
}
