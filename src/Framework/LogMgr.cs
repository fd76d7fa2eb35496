using UnityEngine;

/// <summary>
/// The game's log: one line a message on the engine's console.
/// </summary>
public class LogMgr : Singleton<LogMgr>
{
    public void Log(string message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// The arguments follow the message, separated by spaces.
    /// </summary>
    public void LogError(string message, params object[] args)
    {
        Debug.LogError(args == null || args.Length == 0 ? message : message + string.Join(" ", args));
    }
}
