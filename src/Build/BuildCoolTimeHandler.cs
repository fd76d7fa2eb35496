/*
 * Creates a hidden TextMeshPro label under the container and follows the building's cooldown
 * events. On start it shows the label, fills it and registers for late updates that recompute the
 * seconds left; on complete it hides the label and unregisters. Recover drops the listeners and
 * the registration and destroys the label.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the seconds left of a building's cooldown while it runs.
/// </summary>
public class BuildCoolTimeHandler : IPoolInstance, ILateUpdate, IMonoHandler
{
    private BuildProxy m_Owner;
    private GameObject m_Go;
    private TextMeshPro m_Text;

    public void Init(BuildProxy owner, Transform container)
    {
        m_Owner = owner;
        m_Go = new GameObject("CoolTime");
        m_Text = m_Go.AddComponent<TextMeshPro>();
        m_Go.transform.SetParent(container);
        m_Go.transform.localPosition = Vector3.zero;
        m_Go.SetActive(false);
        owner.AddEventListener(BuildUpdateType.CoolTimeStart, CoolTimeStartHandler);
        owner.AddEventListener(BuildUpdateType.CoolTimeComplete, CoolTimeCompleteHandler);
    }

    private void CoolTimeStartHandler(IEventListener<BuildUpdateType> target, object args)
    {
        m_Go.SetActive(true);
        // Called once here so the label is right before the first late update.
        OnLateUpdate(0);
        Singleton<UpdateManager>.Instance.AddHandler(this);
    }

    private void CoolTimeCompleteHandler(IEventListener<BuildUpdateType> target, object args)
    {
        m_Go.SetActive(false);
        Singleton<UpdateManager>.Instance.RemoveHandler(this);
    }

    public void OnLateUpdate(float deltaTime)
    {
        float left = m_Owner.EndTime - Singleton<TimerHeap>.Instance.Timestamp;
        // Rounded up and floored at zero: 2.1 seconds left shows 3s, and a frame past the end time
        // shows 0s rather than a negative.
        m_Text.text = Mathf.Max(0, Mathf.CeilToInt(left)) + "s";
    }

    public void Impl()
    {
    }

    public void Recover()
    {
        Singleton<UpdateManager>.Instance.RemoveHandler(this);
        if (m_Owner != null)
        {
            m_Owner.RemoveEventListener(BuildUpdateType.CoolTimeStart, CoolTimeStartHandler);
            m_Owner.RemoveEventListener(BuildUpdateType.CoolTimeComplete, CoolTimeCompleteHandler);
            m_Owner = null;
        }
        if (m_Go != null)
        {
            Object.Destroy(m_Go);
            m_Go = null;
        }
    }
}
