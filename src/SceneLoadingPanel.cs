/*
 * Scene loading screen that animates a progress bar and then runs a completion callback. Open
 * takes a LoadingPanelArgs with a progress source and a callback, resets the timers and registers
 * with the UpdateManager for late updates. Each late update eases the shown progress toward 85%
 * while loading is unfinished or the minimum display time has not passed, then lets it run to
 * 100%. After a short delay at full it unregisters and invokes the callback once. Sprite renderers
 * and the info canvas are kept just above the panel's sorting order.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SceneLoadingPanel : Panel, IForceLateUpdate, IMonoHandler
{
    private IProgressHandler m_ProgressHandler;
    private System.Action m_Callback;

    /// <summary>
    /// Counts down from MinLoadTime. The bar cannot finish before this drops below zero.
    /// </summary>
    private float m_LoadingTime;
    private float m_CompleteDelayTime;
    /// <summary>
    /// Rate at which the shown progress closes the gap to 85% while waiting.
    /// </summary>
    private const float FakeSpeed = 0.3f;
    private const float MinLoadTime = 1f;
    /// <summary>
    /// Seconds the bar stays at 100% before the callback runs.
    /// </summary>
    private const float CompleteDelayTime = 0.5f;

    private float m_Progress = 0f;
    private bool m_IsComplete = false;

    private Slider m_Slider;
    private Canvas m_InfosCanvas;
    private Text m_ProgressText;
    private SpriteRenderer[] m_Renders;
    
    private GameObject m_LogoCnGo;
    private GameObject m_LogoEnGo;

    #region Override Methods

    public override void Init(System.Type uiType)
    {
        base.Init(uiType);

        this.m_Slider = this.opLogicBase.GetComponent<Slider>("Slider");
        this.m_InfosCanvas = this.opLogicBase.GetComponent<Canvas>("Infos");
        this.m_ProgressText = this.opLogicBase.GetComponent<Text>("ProgressText");
        this.m_Slider.gameObject.SetActive(true);

        this.m_LogoCnGo = this.opLogicBase.GetGameObject("LogoCN");
        this.m_LogoEnGo = this.opLogicBase.GetGameObject("LogoEN");

        if (this.m_Renders == null)
        {
            // Renderers are collected only once and reused across opens.
            this.m_Renders = this.DisplayObject.transform.GetComponentsInChildren<SpriteRenderer>();
        }
    }

    public override void Open(params object[] args)
    {
        // Without arguments the panel logs an error and does not open.
        if (args == null || args.Length == 0)
        {
            Singleton<LogMgr>.Instance.LogError("场景加载界面必须提供参数！");
            return;
        }

        this.m_IsComplete = false;
        LoadingPanelArgs loadingArgs = (LoadingPanelArgs)args[0];
        this.m_ProgressHandler = loadingArgs.ProgressHandler;
        this.m_Callback = loadingArgs.Callback;

        this.m_Progress = 0f;
        this.m_LoadingTime = MinLoadTime;
        this.m_CompleteDelayTime = CompleteDelayTime;

        // This registration drives OnLateUpdate and is removed once loading completes.
        Singleton<UpdateManager>.Instance.AddHandler(this);
        this.SetSpriteSort(this.LayerSort + 1);

        base.Open(args);

        this.UpdateLogo();
    }

    private void UpdateLogo()
    {
        LanguageType lan = LaMgr.LanguageType;

        if (lan == LanguageType.CN)
        {
            if (this.m_LogoCnGo != null)
            {
                this.m_LogoCnGo.SetActive(true);
            }
            if (this.m_LogoEnGo != null)
            {
                this.m_LogoEnGo.SetActive(false);
            }
        }
        else
        {
            if (this.m_LogoCnGo != null)
            {
                this.m_LogoCnGo.SetActive(false);
            }
            if (this.m_LogoEnGo != null)
            {
                this.m_LogoEnGo.SetActive(true);
            }
        }
    }

    protected override void SortUpdateHandler()
    {
        this.SetSpriteSort(LayerSort + 1);
        base.SortUpdateHandler();
    }
    #endregion

    /// <summary>
    /// Sprites take the given order and the info canvas one higher, so the slider and text draw
    /// over the sprites.
    /// </summary>
    private void SetSpriteSort(int sortingOrder)
    {
        if (this.m_Renders != null)
        {
            for (int i = 0, length = this.m_Renders.Length; i < length; ++i)
            {
                this.m_Renders[i].sortingOrder = sortingOrder;
            }
        }

        this.m_InfosCanvas.sortingLayerName = "UI";
        this.m_InfosCanvas.sortingOrder = sortingOrder + 1;
    }

    public void OnLateUpdate(float deltaTime)
    {
        // Completion is handled one frame after it is flagged. The handler unregisters and the
        // callback is cleared before it is called, so it runs at most once.
        if (this.m_IsComplete)
        {
            Singleton<UpdateManager>.Instance.RemoveHandler(this);

            if (this.m_Callback != null)
            {
                System.Action callback = this.m_Callback;
                this.m_Callback = null;
                callback();
            }

            return;
        }

        // Full speed adds 0.85 of the elapsed time, so from 85% the bar fills in about 0.18 s.
        float fake = deltaTime * 0.85f;

        this.m_LoadingTime -= deltaTime;
        // Until the real progress reaches 1 and the minimum time has passed, the step is deltaTime
        // × (0.85 − progress) × 0.3, capped at full speed. For example, at 0% with a 0.1 s frame
        // the bar gains 2.55%, and the step shrinks to zero at 85%.
        if (!(this.m_ProgressHandler.Progress >= 1) || !(this.m_LoadingTime < 0))
        {
            float depVal = Mathf.Clamp(0.85f - this.m_Progress, 0, 1);
            fake = Mathf.Clamp(deltaTime * (depVal * FakeSpeed), 0f, fake);
        }

        if (this.m_Progress < 1)
        {
            this.m_Progress += fake;
            this.m_Progress = Mathf.Clamp(this.m_Progress, 0f, 1f);

            this.m_ProgressText.text = Mathf.RoundToInt(this.m_Progress * 100) + "%";
            this.m_Slider.value = this.m_Progress;
        }

        // Once the bar is full the delay counts down, and when it drops below zero the next late
        // update finishes.
        if (this.m_Progress >= 1)
        {
            this.m_CompleteDelayTime -= deltaTime;
            if (this.m_CompleteDelayTime < 0)
            {
                this.m_IsComplete = true;
            }
        }
    }

    public override bool IsLockCamera
    {
        get
        {
            return true;
        }
    }

    public override bool IsPauseTime
    {
        get
        {
            return true;
        }
    }

    #region Loading Arguments

    /// <summary>
    /// Argument bundle for Open: the progress source polled each frame and the callback run after
    /// completion.
    /// </summary>
    public class LoadingPanelArgs
    {
        public IProgressHandler ProgressHandler
        {
            get;
            set;
        }

        public System.Action Callback
        {
            get;
            set;
        }

        public LoadingPanelArgs(IProgressHandler progressHandler, System.Action callback)
        {
            this.ProgressHandler = progressHandler;
            this.Callback = callback;
        }
    }

    #endregion
}
