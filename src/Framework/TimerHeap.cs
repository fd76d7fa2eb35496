using System;
using System.Collections.Generic;

/// <summary>
/// Delayed calls. CallLater counts seconds of game time, which stops while the game is paused;
/// CallLaterForce counts milliseconds of real time. Timestamp is the game time in seconds.
/// </summary>
public class TimerHeap : Singleton<TimerHeap>
{
    private class Timer
    {
        public uint Id;
        public float DueTime;
        public bool IsForce;
        public Action Callback;
    }

    private readonly List<Timer> m_Timers = new List<Timer>();
    private uint m_NextId;
    private float m_Timestamp;
    private float m_RealTimestamp;

    public float Timestamp
    {
        get { return m_Timestamp; }
    }

    public uint CallLater(float delay, Action callback)
    {
        return Add(m_Timestamp + delay, false, callback);
    }

    public uint CallLaterForce(uint delay, Action callback)
    {
        return Add(m_RealTimestamp + delay / 1000f, true, callback);
    }

    public void RemoveTimer(uint id)
    {
        m_Timers.RemoveAll(t => t.Id == id);
    }

    private uint Add(float dueTime, bool isForce, Action callback)
    {
        Timer timer = new Timer();
        timer.Id = ++m_NextId;
        timer.DueTime = dueTime;
        timer.IsForce = isForce;
        timer.Callback = callback;
        m_Timers.Add(timer);
        return timer.Id;
    }

    /// <summary>
    /// Moves both clocks and calls the timers that came due, in the order they were added. A
    /// timer added by a callback waits for the next update.
    /// </summary>
    public void OnUpdate(float gameDeltaTime, float realDeltaTime)
    {
        m_Timestamp += gameDeltaTime;
        m_RealTimestamp += realDeltaTime;
        List<Timer> due = m_Timers.FindAll(t => t.DueTime <= (t.IsForce ? m_RealTimestamp : m_Timestamp));
        for (int i = 0; i < due.Count; i++)
        {
            // A callback may have removed a later timer of this list.
            if (m_Timers.Remove(due[i]))
            {
                due[i].Callback();
            }
        }
    }
}
