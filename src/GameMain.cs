/*
 * Start lists the load steps and opens the loading panel with this object as its progress source
 * and StartGame as its callback. Update then runs one step a frame, which raises Progress.
 * StartGame reads every model's save, initialises the systems and sets m_IsStarted. That flag
 * gates mouse input and saving on quit.
 */
using System;
using UnityEngine;

/// <summary>
/// The start, the class the player runs: loads the strings and config tables behind the loading
/// screen, then sets the models, the map, the residents and the input going and opens the build
/// menu. Each frame it hands the mouse buttons to InputManager and ticks the game clock.
/// </summary>
public class GameMain : MonoBehaviour, IProgressHandler
{
    /// <summary>
    /// Each step reads one string or table and its value is discarded. The return type object only
    /// lets steps of different types share one array.
    /// </summary>
    private Func<object>[] m_LoadSteps;
    /// <summary>
    /// This is the index of the next step to run and the numerator of Progress.
    /// </summary>
    private int m_LoadedSteps;
    /// <summary>
    /// This stays false until StartGame ends. Before then Update sends no input, and quitting saves
    /// nothing. Without this check, SystemModel, for example, would write its empty id table over
    /// the saved one.
    /// </summary>
    private bool m_IsStarted;

    /// <summary>
    /// The share of strings and tables loaded so far.
    /// </summary>
    public float Progress
    {
        // The float cast avoids integer division, which would stay 0 until the end. With 13 steps,
        // 5 done gives 5/13, about 0.38.
        get { return (float)m_LoadedSteps / m_LoadSteps.Length; }
    }

    private void Start()
    {
        m_LoadSteps = new Func<object>[]
        {
            () => LaMgr.GetLa("Loading_DefaultDesc"),
            () => Common.GameSettingLO.Dictionary,
            () => Map.BuildConfigLO.Dictionary,
            () => Map.ExploreRuleLO.Dictionary,
            () => Actor.ProduceConfigLO.Dictionary,
            () => Defense.DefenseLevelConfigLO.Dictionary,
            () => Actor.RankConfigLO.Dictionary,
            () => Actor.IdeaParserConfigLO.Dictionary,
            () => Actor.IdeaConfigLO.Dictionary,
            () => Rewards.RewardNameLO.Dictionary,
            () => GameModeLO.Dictionary,
            () => Actor.NatureConfigLO.Dictionary,
            () => Items.ItemConfigLO.Dictionary,
        };
        Singleton<UIManager>.Instance.Open(typeof(SceneLoadingPanel), LayerType.Loading,
            new SceneLoadingPanel.LoadingPanelArgs(this, StartGame));
    }

    private void StartGame()
    {
        Singleton<UIManager>.Instance.Close(typeof(SceneLoadingPanel));

        // All fourteen models read their saves before any Init call below runs.
        Model<SystemModel, BaseModelEvent>.Instance.InitModelCacheData();
        Model<UserModel, UserModelEventType>.Instance.InitModelCacheData();
        Model<WalletModel, WalletModelEvent>.Instance.InitModelCacheData();
        Model<PlayerBuffModel, PlayerBuffModelEventType>.Instance.InitModelCacheData();
        Model<RewardModel, BaseModelEvent>.Instance.InitModelCacheData();
        Model<ItemModel, BaseModelEvent>.Instance.InitModelCacheData();
        Model<TipModel, TipModelEventType>.Instance.InitModelCacheData();
        Model<VisitorModel, VisitorModelEventType>.Instance.InitModelCacheData();
        Model<BattleModel, BaseModelEvent>.Instance.InitModelCacheData();
        Model<JobModel, BaseModelEvent>.Instance.InitModelCacheData();
        Model<MapModel, MapModelEventType>.Instance.InitModelCacheData();
        Model<BuildModel, BuildModelEventType>.Instance.InitModelCacheData();
        Model<RiskerModel, RiskerModelEvent>.Instance.InitModelCacheData();
        Model<GuideModel, GuideModelEventType>.Instance.InitModelCacheData();

        Model<BuildModel, BuildModelEventType>.Instance.Init();
        Model<RiskerModel, RiskerModelEvent>.Instance.Init();
        Singleton<IdeaManager>.Instance.Init();
        // InputManager is initialised before m_IsStarted lets Update pass it input.
        Singleton<InputManager>.Instance.Init();
        Singleton<UIManager>.Instance.Open(typeof(BottomMenuPanel), LayerType.Menu);
        m_IsStarted = true;
        Debug.Log("GameMain: started");
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        // If a step throws, m_LoadedSteps is not advanced, so the same step runs again next frame.
        // Once every step has run, this branch is skipped for good.
        if (m_LoadedSteps < m_LoadSteps.Length)
        {
            // One table a frame, so the loading screen shows the progress.
            m_LoadSteps[m_LoadedSteps]();
            m_LoadedSteps++;
        }
        if (m_IsStarted)
        {
            HandleMouse();
            Singleton<InputManager>.Instance.OnUpdate(deltaTime);
        }
        // The clock ticks during loading too, so timers and handlers run before StartGame.
        Singleton<UpdateManager>.Instance.OnUpdate(deltaTime);
    }

    private void HandleMouse()
    {
        InputManager input = Singleton<InputManager>.Instance;
        // Down and Up fire only on the frame the button changes, while GetMouseButton fires on
        // every frame it is held, the press frame included. On a press frame, Down therefore runs
        // before KeepDown.
        if (Input.GetMouseButtonDown(0))
        {
            input.OnMouseLeftDown();
        }
        if (Input.GetMouseButton(0))
        {
            input.OnMouseLeftKeepDown();
        }
        if (Input.GetMouseButtonUp(0))
        {
            input.OnMouseLeftUp();
            // Every left release calls both, in this order; no right-button AnyWhere call is made
            // here.
            input.OnMouseLeftUpAnyWhere();
        }
        if (Input.GetMouseButtonDown(1))
        {
            input.OnMouseRightDown();
        }
        if (Input.GetMouseButton(1))
        {
            input.OnMouseRightKeepDown();
        }
        if (Input.GetMouseButtonUp(1))
        {
            input.OnMouseRightUp();
        }
    }

    private void OnApplicationQuit()
    {
        if (!m_IsStarted)
        {
            return;
        }
        Model<SystemModel, BaseModelEvent>.Instance.SaveCacheData();
        Model<UserModel, UserModelEventType>.Instance.SaveCacheData();
        Model<WalletModel, WalletModelEvent>.Instance.SaveCacheData();
        Model<PlayerBuffModel, PlayerBuffModelEventType>.Instance.SaveCacheData();
        Model<RewardModel, BaseModelEvent>.Instance.SaveCacheData();
        Model<ItemModel, BaseModelEvent>.Instance.SaveCacheData();
        Model<TipModel, TipModelEventType>.Instance.SaveCacheData();
        Model<VisitorModel, VisitorModelEventType>.Instance.SaveCacheData();
        Model<BattleModel, BaseModelEvent>.Instance.SaveCacheData();
        Model<JobModel, BaseModelEvent>.Instance.SaveCacheData();
        Model<MapModel, MapModelEventType>.Instance.SaveCacheData();
        Model<BuildModel, BuildModelEventType>.Instance.SaveCacheData();
        Model<RiskerModel, RiskerModelEvent>.Instance.SaveCacheData();
        Model<GuideModel, GuideModelEventType>.Instance.SaveCacheData();
        Debug.Log("GameMain: saved");
    }
}
