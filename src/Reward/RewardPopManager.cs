using TMPro;
using UnityEngine;

/// <summary>
/// Pops a reward's value over a place in the world; each pop goes away after a while.
/// </summary>
public class RewardPopManager : Singleton<RewardPopManager>
{
    /// <summary>
    /// Real time, so that pops also go while the world is paused (dismantle and repair modes).
    /// </summary>
    private const uint PopTime = 1500;

    public void PlayPop(RewardPopArgs args, Vector3 worldPosition)
    {
        GameObject go = new GameObject("RewardPop_" + args.Type);
        go.transform.position = worldPosition;
        string name = args.ItemLo != null ? args.ItemLo.Name : "";
        go.AddComponent<TextMeshPro>().text = name + StringUtils.GetSimpleValue(args.Value, true);
        Singleton<TimerHeap>.Instance.CallLaterForce(PopTime, () => Object.Destroy(go));
    }
}
