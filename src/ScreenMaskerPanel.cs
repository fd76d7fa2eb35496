/*
 * Screen mask that covers the view, shows a spinning picture and closes when the mask is clicked.
 * By default Open schedules the spin after TIMEOUT through the TimerHeap, so short waits show no
 * spinner; a true argument starts it at once. The spin is a chain of 90-degree linear rotations
 * that restarts itself on completion until Close kills it, along with any pending timer.
 */
using DG.Tweening;
using Guide;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScreenMaskerPanel : Panel
{
    private RawImage Masker;
    private RawImage Pic;

    private Tweener m_AlphaTweener;
    private Tweener m_RotateTweener;

    /// <summary>
    /// Id of the pending spinner timer; 0 means none.
    /// </summary>
    private uint m_WaitRespondTimeId = 0;

    private const uint TIMEOUT = 1500;
    private const float FROM_ALPHA = 0.00f;
    private const float TO_ALPHA = 0.6f;
    private const float DURATION = 2f;

    #region Override Methods

    public override void Init(System.Type uiType)
    {
        base.Init(uiType);
        Masker = this.opLogicBase.GetGameObject("Masker").GetComponent<RawImage>();
        Pic = this.opLogicBase.GetGameObject("Pic").GetComponent<RawImage>();
    }

    protected override void AddEvent()
    {
        UIEventListener.Get(Masker.gameObject, "Click_MapDown").onClick = ClickHandler;
    }

    protected override void RemoveEvent()
    {
        base.RemoveEvent();
        UIEventListener.Get(Masker.gameObject, "Click_MapDown").onClick = null;
    }

    private void ClickHandler(PointerEventData data)
    {
        Singleton<UIManager>.Instance.Close(typeof(ScreenMaskerPanel));
    }

    public override void Open(params object[] arg)
    {
        base.Open(arg);

        bool noDelay = false;
        if(arg != null && arg.Length > 0)
        {
            // Optional first argument: true starts the spinner at once.
            noDelay = (bool)arg[0];
        }

        if(!noDelay)
        {
            m_WaitRespondTimeId = Singleton<TimerHeap>.Instance.CallLaterForce(TIMEOUT, this.DelayHandler);
        }
        else
        {
            DelayHandler();
        }
    }

    private void DelayHandler()
    {
        // Clears the timer id whether the timer or Open made the call.
        if (m_WaitRespondTimeId > 0)
        {
            Singleton<TimerHeap>.Instance.RemoveTimer(m_WaitRespondTimeId);
            m_WaitRespondTimeId = 0;
        }

        PlayRotateLoop();
    }

    private void PlayRotateLoop()
    {
        // Each step turns 90 degrees past the current angle over 0.8 s and queues the next step on
        // completion.
        m_RotateTweener = Pic.transform.DORotate(new Vector3(0, 0, Pic.transform.localEulerAngles.z + 90 ), 0.8f );
        m_RotateTweener.SetEase(Ease.Linear);
        m_RotateTweener.OnComplete(PlayRotateLoop);
    }

    public override void Close(bool isDestroy = false)
    {
        if (m_WaitRespondTimeId > 0)
        {
            Singleton<TimerHeap>.Instance.RemoveTimer(m_WaitRespondTimeId);
            m_WaitRespondTimeId = 0;
        }
        if (m_AlphaTweener != null)
        {
            // Kill(false) stops a tween without completing it, so OnComplete does not fire and the
            // rotation chain ends.
            m_AlphaTweener.Kill(false);
            m_AlphaTweener = null;
        }

        if (m_RotateTweener != null)
        {
            m_RotateTweener.Kill(false);
            m_RotateTweener = null;
        }
        base.Close(isDestroy);
    }
    #endregion

    public override bool IsLockCamera
    {
        get
        {
            return true;
        }
    }
}
