using System.Collections.Generic;

/// <summary>
/// Runs the game clock: each frame it moves the timers and ticks its handlers. Game time stops
/// while any Pause has no matching Resume; IForceLateUpdate handlers and forced timers go on.
/// </summary>
public class UpdateManager : Singleton<UpdateManager>
{
    private readonly List<IMonoHandler> m_Handlers = new List<IMonoHandler>();
    private int m_PauseCount;

    public bool IsPause
    {
        get { return m_PauseCount > 0; }
    }

    public void AddHandler(IMonoHandler handler)
    {
        if (handler != null && !m_Handlers.Contains(handler))
        {
            m_Handlers.Add(handler);
        }
    }

    public void RemoveHandler(IMonoHandler handler)
    {
        m_Handlers.Remove(handler);
    }

    public void Pause()
    {
        m_PauseCount++;
    }

    public void Resume()
    {
        if (m_PauseCount > 0)
        {
            m_PauseCount--;
        }
    }

    /// <summary>
    /// Handlers added or removed during a tick take effect from the next one.
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        float gameDeltaTime = IsPause ? 0f : deltaTime;
        Singleton<TimerHeap>.Instance.OnUpdate(gameDeltaTime, deltaTime);

        IMonoHandler[] handlers = m_Handlers.ToArray();
        for (int i = 0; i < handlers.Length; i++)
        {
            if (!m_Handlers.Contains(handlers[i]))
            {
                continue;
            }
            IForceLateUpdate force = handlers[i] as IForceLateUpdate;
            if (force != null)
            {
                force.OnLateUpdate(deltaTime);
                continue;
            }
            ILateUpdate late = handlers[i] as ILateUpdate;
            if (late != null && !IsPause)
            {
                late.OnLateUpdate(deltaTime);
            }
        }
    }
}
