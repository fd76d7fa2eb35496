/// <summary>
/// The guide: tells the guide's steps when the views they point at were rebuilt.
/// </summary>
public class GuideModel : Model<GuideModel, GuideModelEventType>
{
    private uint m_UpdateTimerId;

    public override string ModelName
    {
        get
        {
            return "GuideModel";
        }
    }

    /// <summary>
    /// The guide keeps no data between runs.
    /// </summary>
    public override void InitModelCacheData()
    {
    }

    public override void SaveCacheData()
    {
    }

    /// <summary>
    /// Dispatches Update on the next frame, once however often it is asked in a frame; real time,
    /// so it also comes while game time is paused.
    /// </summary>
    public void UpdateAtNextFrame()
    {
        if (this.m_UpdateTimerId > 0)
        {
            return;
        }
        this.m_UpdateTimerId = Singleton<TimerHeap>.Instance.CallLaterForce(0, this.UpdateHandler);
    }

    private void UpdateHandler()
    {
        this.m_UpdateTimerId = 0;
        this.DispatchEvent(GuideModelEventType.Update);
    }
}
