using System.Collections.Generic;

namespace Actor
{
    /// <summary>
    /// When a unit has an idea: in which states (State), on which stat condition (ProType,
    /// Expression, Value), how likely (Rate) and before which others (Priority).
    /// </summary>
    public class IdeaParserConfigLO : ConfigLO<int, IdeaParserConfigLO>
    {
        public int id;
        public string Expression;
        public int Value;
        public ActorProType ProType;
        public string Idea;
        public float Rate;
        public int Priority;
        public bool IsForce;
        public bool IsDefault;
        public List<IdeaStateType> State;

        protected override int GetKey()
        {
            return id;
        }
    }
}
