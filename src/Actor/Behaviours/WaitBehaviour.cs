/// <summary>
/// Waits a while.
/// </summary>
public class WaitBehaviour : BaseBehaviour
{
    const float WaitTime = 3f;

    /// <summary>
    /// Zero means no timer is pending. TimeHandler clears it when the timer fires and Stop clears
    /// it when cancelling, so Stop removes only a live timer.
    /// </summary>
    uint m_TimeId;

    public override void Execute()
    {
        m_TimeId = Singleton<TimerHeap>.Instance.CallLater(WaitTime, TimeHandler);
    }

    void TimeHandler()
    {
        m_TimeId = 0;
        Complete();
    }

    public override void Stop()
    {
        if (m_TimeId > 0)
        {
            Singleton<TimerHeap>.Instance.RemoveTimer(m_TimeId);
            m_TimeId = 0;
        }
    }

    public override string Desc => LaMgr.GetLa("Behaviour_Wait");
}
