using System.Collections.Generic;

namespace Actor
{
    /// <summary>
    /// An idea: the behaviours it runs in turn, and the feeling or chat line shown when it starts.
    /// </summary>
    public class IdeaConfigLO : ConfigLO<string, IdeaConfigLO>
    {
        public int id;
        public string Idea;
        public List<string> Behaviours;
        public ActorFeelingType TriggerFeelingType;
        public float TriggerFeelCD;
        public List<string> TriggerFeel;

        protected override string GetKey()
        {
            return Idea;
        }
    }
}
