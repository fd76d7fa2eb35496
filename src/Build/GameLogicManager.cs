/// <summary>
/// The game's end: losing the Recruit building stops game time and tells the player.
/// </summary>
public class GameLogicManager : Singleton<GameLogicManager>
{
    private bool m_IsGameOver;

    public void GameOver()
    {
        if (m_IsGameOver)
        {
            return;
        }
        m_IsGameOver = true;
        Singleton<UpdateManager>.Instance.Pause();
        Singleton<PopMgr>.Instance.Show(LaMgr.GetLa("GameLogicManager_Pop_GameOver"));
    }
}
