using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the host player does: a fresh scene, fresh singletons and models, a new save
/// folder, GameMain in the scene, and frames until the build menu is open.
/// </summary>
public static class TestGame
{
    public const float Frame = 1f / 30f;

    public static string SaveDir { get; private set; }

    public static GameMain Boot(string saveDir = null)
    {
        StandIn.Reset();
        ResetSingletons();
        SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        StandIn.PersistentDataPath = SaveDir;
        GameMain main = new GameObject("GameMain").AddComponent<GameMain>();
        for (int i = 0; i < 600 && !Singleton<UIManager>.Instance.IsOpen(typeof(BottomMenuPanel)); i++)
        {
            StandIn.Tick(Frame);
        }
        Assert.True(Singleton<UIManager>.Instance.IsOpen(typeof(BottomMenuPanel)), "the game did not start");
        return main;
    }

    /// <summary>
    /// Quits (the models save) and boots again on the same save folder.
    /// </summary>
    public static GameMain Restart()
    {
        StandIn.Quit();
        return Boot(SaveDir);
    }

    public static void Run(float seconds)
    {
        for (int i = 0, frames = Mathf.RoundToInt(seconds / Frame); i < frames; i++)
        {
            StandIn.Tick(Frame);
        }
    }

    public static void Click(string path)
    {
        GameObject go = StandIn.Find(path);
        Assert.True(go != null, "no object at " + path);
        StandIn.Click(go);
        StandIn.Tick(Frame);
    }

    public static void Mouse(float x, float y)
    {
        StandIn.SetMousePosition(x, y);
    }

    public static void Press(int button)
    {
        StandIn.SetMouseButton(button, true);
        StandIn.Tick(Frame);
    }

    public static void Release(int button)
    {
        StandIn.SetMouseButton(button, false);
        StandIn.Tick(Frame);
    }

    /// <summary>
    /// Moves the mouse to the centre of a map cell, at the pixel where the camera shows it.
    /// </summary>
    public static void MouseOnCell(int x, int y)
    {
        Vector3 world = Singleton<MapManager>.Instance.GetWorldPosition(new Vector2Int(x, y));
        Vector3 camera = Camera.main.transform.position;
        float pixels = Screen.height * 0.5f / Singleton<CameraManager>.Instance.Zoom;
        Mouse(Screen.width * 0.5f + (world.x - camera.x) * pixels, Screen.height * 0.5f + (world.y - camera.y) * pixels);
    }

    /// <summary>
    /// A click with mouse button B (0 left, 1 right) on the centre of a map cell.
    /// </summary>
    public static void ClickCell(int x, int y, int button = 0)
    {
        MouseOnCell(x, y);
        Press(button);
        Release(button);
    }

    /// <summary>
    /// A left press on one cell, the mouse held on another for a frame, then released there.
    /// </summary>
    public static void DragCell(int fromX, int fromY, int toX, int toY)
    {
        MouseOnCell(fromX, fromY);
        Press(0);
        MouseOnCell(toX, toY);
        StandIn.Tick(Frame);
        Release(0);
    }

    /// <summary>
    /// Creates a level-1 building of that config at a cell.
    /// </summary>
    public static BuildProxy Make(int configId, int x, int y)
    {
        BuildModel builds = Model<BuildModel, BuildModelEventType>.Instance;
        Map.BuildConfigLO lo = Map.BuildConfigLO.Get(configId);
        BuildVo vo = builds.GetBuildVoFromLo(lo, new Vector2Int(x, y));
        vo.Level = 1;
        vo.ProVo = Model<BattleModel, BaseModelEvent>.Instance.GetBuildProVo(lo.Type, 1);
        builds.CreateBuild(vo);
        return builds.GetBuild(vo.Id);
    }

    /// <summary>
    /// Drops every singleton and model instance of the game, so the next use makes a new one.
    /// </summary>
    private static void ResetSingletons()
    {
        foreach (Type type in typeof(GameMain).Assembly.GetTypes())
        {
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && !t.ContainsGenericParameters
                    && (t.GetGenericTypeDefinition() == typeof(Singleton<>) || t.GetGenericTypeDefinition() == typeof(Model<,>)))
                {
                    t.GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                }
            }
        }
    }
}
