namespace Common
{
    /// <summary>
    /// A game setting: its key and its content as text.
    /// </summary>
    public class GameSettingLO : ConfigLO<string, GameSettingLO>
    {
        public string Key;
        public string Content;

        protected override string GetKey()
        {
            return Key;
        }
    }
}
