namespace Buffs
{
    /// <summary>
    /// A buff on a resident: it adds Value to one stat (ProType). Tag names it for the stat tips
    /// (ActorProUtils' tags); Desc is its language key.
    /// </summary>
    public class BuffParser
    {
        public string Tag;
        public ActorProType ProType;
        public int Value;
        public string Desc;

        /// <summary>
        /// The description, followed by the stat and its signed value when isShowValue, e.g.
        /// "Well rested Happiness+5".
        /// </summary>
        public string GetDesc(bool isShowValue)
        {
            string desc = LaMgr.GetLa(Desc);
            if (isShowValue)
            {
                desc += " " + ActorProUtils.GetTypeName(ProType) + StringUtils.GetSimpleValue(Value, true);
            }
            return desc;
        }
    }
}
