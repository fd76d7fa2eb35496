/*
 * Runs UIManager on a booted game and checks panels through the scene objects they show. The
 * helpers read texts and active states by path under UIRoot, the pop message, the pause flag of
 * UpdateManager, the wallet's research and where the tooltip is placed. Loading is a progress
 * source whose value the tests set by hand to drive SceneLoadingPanel. The build menu tests pick
 * entries by their index in the list, so each index depends on the build configs the boot loads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start's screens, the build menu, the loading screens and masks, the tooltip and the test
/// panels, through UIManager as the started game uses it.
/// </summary>
public class UITests
{
    /// <summary>
    /// Path prefix of the build menu's objects. Entries are addressed as ScrollView/BuildItem[n].
    /// </summary>
    private const string Build = "UIRoot/Menu/BuildPreviewPanel/";

    /// <summary>
    /// Minimal progress source: SceneLoadingPanel reads Progress, and the tests raise it to 1 to
    /// finish a load.
    /// </summary>
    private class Loading : IProgressHandler
    {
        public float Progress { get; set; }
    }

    private static UIManager UI
    {
        get { return Singleton<UIManager>.Instance; }
    }

    private static string TextOf(string path)
    {
        return StandIn.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object counts as hidden when it or any parent is inactive.
    /// </summary>
    private static bool Active(string path)
    {
        return StandIn.Find(path).activeInHierarchy;
    }

    /// <summary>
    /// Text of the pop message last shown.
    /// </summary>
    private static string LastPop
    {
        get { return TextOf("PopMsg/Text"); }
    }

    private static bool IsPause
    {
        get { return Singleton<UpdateManager>.Instance.IsPause; }
    }

    private static BuildModel Builds
    {
        get { return Model<BuildModel, BuildModelEventType>.Instance; }
    }

    private static int Research
    {
        get { return Model<WalletModel, WalletModelEvent>.Instance.Research; }
        set { Model<WalletModel, WalletModelEvent>.Instance.Research = value; }
    }

    /// <summary>
    /// Moves the mouse first so the tooltip opens at that point, then returns where the tip was
    /// placed.
    /// </summary>
    private static Vector3 TipAt(float x, float y)
    {
        TestGame.Mouse(x, y);
        UI.Open(typeof(TooltipPanel), LayerType.Pop, "tip");
        return StandIn.Find("UIRoot/Pop/TooltipPanel/ToolTip").transform.localPosition;
    }

    private static float SpinnerAngle
    {
        // Z rotation of the mask's spinner picture, nonzero once it has turned.
        get { return StandIn.Find("UIRoot/Loading/ScreenMaskerPanel/Pic").transform.localEulerAngles.z; }
    }

    [Fact]
    public void LoadingFillsToFullThenClosesAndTheBuildBarOpens()
    {
        TestGame.Boot();

        Assert.False(UI.IsOpen(typeof(SceneLoadingPanel)));
        // After boot the loading panel is closed and its bar shows full.
        Assert.Equal("100%", TextOf("UIRoot/Loading/SceneLoadingPanel/Infos/ProgressText"));
        Assert.Equal(1f, StandIn.Find("UIRoot/Loading/SceneLoadingPanel/Slider").GetComponent<Slider>().value);
        // At least the minimum time and the delay at 100% have passed.
        Assert.True(Time.time >= 1.5f);
        Assert.True(UI.IsOpen(typeof(BottomMenuPanel)));
        Assert.False(IsPause);
    }

    [Fact]
    public void BuildMenuListsACategoryUnlocksAnEntryAndStartsPlacement()
    {
        TestGame.Boot();
        TestGame.Click("UIRoot/Menu/BottomMenuPanel/BuildBtn");
        // ToggleItem[4] selects the category the assertions below read.
        TestGame.Click(Build + "ToggleBtns/ToggleItem[4]");
        // Unlocked first, then the entries whose parents are unlocked; Cannon Tower's parent is not.
        Assert.Equal("1/3", TextOf(Build + "ScrollView/BuildItem[3]/BuildLimitText"));
        // A locked entry shows its name followed by a red (locked).
        Assert.Equal("Gun Tower<color=#FF3300> (locked)</color>", TextOf(Build + "ScrollView/BuildItem[4]/BuildNameText"));
        Assert.False(Active(Build + "ScrollView/BuildItem[5]"));

        int research = Research;
        // A click on a locked entry asks to unlock it for 30 research. Confirming pays and removes
        // the suffix.
        TestGame.Click(Build + "ScrollView/BuildItem[4]");
        Assert.Equal("Unlock Gun Tower for 30 research points?", TextOf("UIRoot/Pop/AlertPanel/ContentText"));
        TestGame.Click("UIRoot/Pop/AlertPanel/SureBtn");
        Assert.Equal(research - 30, Research);
        Assert.Equal("Gun Tower", TextOf(Build + "ScrollView/BuildItem[4]/BuildNameText"));
        // A second click on the entry, now unlocked, enters building placement and closes the
        // menu.
        TestGame.Click(Build + "ScrollView/BuildItem[4]");
        Assert.Equal(InputType.BuildPreview, Singleton<InputManager>.Instance.Type);
        Assert.False(UI.IsOpen(typeof(BuildPreviewPanel)));
    }

    [Fact]
    public void ClosingTheBuildMenuClearsNewBuildTipsAndKeepsTheCategory()
    {
        TestGame.Boot();
        // Unlocking 13 while the Defence page is shown marks its entry 4 as new.
        UI.Open(typeof(BuildPreviewPanel), LayerType.Menu, BuildPageType.Defence);
        Builds.UnlockBuild(13);
        Assert.True(Active(Build + "ScrollView/BuildItem[4]/NewBuildTip"));
        // Closing lifts the menu's pause and clears the new-build mark of 13.
        TestGame.Click(Build + "CloseBtn");
        Assert.False(IsPause);
        Assert.False(Model<TipModel, TipModelEventType>.Instance.HasNewBuildTip(13));

        // Reopened on its category, the menu shows the tip of an entry unlocked while it was shut.
        Research = 100;
        Builds.UnlockBuild(14);
        // The bottom button reopens on Defence again, as Arrow Tower at entry 3 shows. Build 14,
        // unlocked while the menu was closed, is marked at entry 5.
        TestGame.Click("UIRoot/Menu/BottomMenuPanel/BuildBtn");
        Assert.Equal("Arrow Tower", TextOf(Build + "ScrollView/BuildItem[3]/BuildNameText"));
        Assert.True(Active(Build + "ScrollView/BuildItem[5]/NewBuildTip"));
    }

    [Fact]
    public void BuildMenuEntriesRefuseAtTheLimitAndStartTheToolModes()
    {
        TestGame.Boot();
        UI.Open(typeof(BuildPreviewPanel), LayerType.Menu, BuildPageType.Base);
        // Station: 1 built of 1.
        Assert.Equal("Station", TextOf(Build + "ScrollView/BuildItem[1]/BuildNameText"));
        // At the limit the click only pops a message, and input stays in Common mode.
        TestGame.Click(Build + "ScrollView/BuildItem[1]");
        Assert.Equal("You cannot build more of this yet.", LastPop);
        Assert.Equal(InputType.Common, Singleton<InputManager>.Instance.Type);
        // No positive limit: no count.
        Assert.Equal("Statue", TextOf(Build + "ScrollView/BuildItem[5]/BuildNameText"));
        Assert.False(Active(Build + "ScrollView/BuildItem[5]/BuildLimitText"));

        // Entries 6 to 9 of the Base page start these four modes in this order.
        InputType[] modes = { InputType.RoadPreview, InputType.DismantlePreview, InputType.BuildMove, InputType.Repair };
        for (int i = 0; i < modes.Length; i++)
        {
            UI.Open(typeof(BuildPreviewPanel), LayerType.Menu, BuildPageType.Base);
            TestGame.Click(Build + "ScrollView/BuildItem[" + (6 + i) + "]");
            Assert.Equal(modes[i], Singleton<InputManager>.Instance.Type);
            // The menu makes way for the mode.
            Assert.False(UI.IsOpen(typeof(BuildPreviewPanel)));
            // Back to Common so that each entry starts from the same mode.
            Singleton<InputManager>.Instance.ChangeMode(InputType.Common);
        }
    }

    [Fact]
    public void UnlockingIsLeftOnCancelAndRefusedWhenResearchIsShort()
    {
        TestGame.Boot();
        UI.Open(typeof(BuildPreviewPanel), LayerType.Menu, BuildPageType.Defence);
        TestGame.Click(Build + "ScrollView/BuildItem[4]");
        // Cancel closes the alert and unlocks nothing.
        TestGame.Click("UIRoot/Pop/AlertPanel/CancelBtn");
        Assert.False(UI.IsOpen(typeof(AlertPanel)));
        Assert.False(Builds.IsUnlockBuild(13));

        // One point below the cost of 30: the confirm is refused and nothing is spent.
        Research = 29;
        TestGame.Click(Build + "ScrollView/BuildItem[4]");
        TestGame.Click("UIRoot/Pop/AlertPanel/SureBtn");
        Assert.Equal("Not enough research points.", LastPop);
        Assert.False(Builds.IsUnlockBuild(13));
        Assert.Equal(29, Research);
    }

    [Fact]
    public void LoadingScreenMaskAndSpinnerMask()
    {
        TestGame.Boot();
        Loading loading = new Loading();
        int calls = 0;
        // The counter records how many times the panel reports that loading has ended.
        UI.Open(typeof(SceneLoadingPanel), LayerType.Loading, new SceneLoadingPanel.LoadingPanelArgs(loading, () => calls++));
        TestGame.Run(3f);
        // Until the load is done the bar only creeps towards 85%.
        Assert.InRange(StandIn.Find("UIRoot/Loading/SceneLoadingPanel/Slider").GetComponent<Slider>().value, 0.3f, 0.85f);
        // Once progress reaches 1, the bar fills and the callback runs exactly once within three
        // seconds.
        loading.Progress = 1f;
        TestGame.Run(3f);
        Assert.Equal(1, calls);

        UI.Open(typeof(LoadingMaskPanel), LayerType.Loading);
        Assert.Equal("Loading...", TextOf("UIRoot/Loading/LoadingMaskPanel/TextInfo"));
        // Opened without an argument, the spinner has turned after two seconds, and a click on its
        // mask closes it.
        UI.Open(typeof(ScreenMaskerPanel), LayerType.Loading);
        TestGame.Run(2f);
        Assert.NotEqual(0f, SpinnerAngle);
        TestGame.Click("UIRoot/Loading/ScreenMaskerPanel/Masker");
        Assert.False(UI.IsOpen(typeof(ScreenMaskerPanel)));
    }

    [Fact]
    public void SceneLoadingWithoutArgsDoesNotOpenAndWaitsItsMinimumTime()
    {
        TestGame.Boot();
        // Without LoadingPanelArgs the panel does not open, so it does not pause.
        UI.Open(typeof(SceneLoadingPanel), LayerType.Loading);
        Assert.False(UI.IsOpen(typeof(SceneLoadingPanel)));
        Assert.False(IsPause);

        int calls = 0;
        // Even with progress already at 1 the callback waits: it has not run after 1.5 s and has
        // run once by 3 s.
        UI.Open(typeof(SceneLoadingPanel), LayerType.Loading, new SceneLoadingPanel.LoadingPanelArgs(new Loading { Progress = 1f }, () => calls++));
        TestGame.Run(1.5f);
        Assert.Equal(0, calls);
        TestGame.Run(1.5f);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void SpinnerStartsAtOnceWhenAskedAndStopsOnClose()
    {
        TestGame.Boot();
        // The true argument starts the spin at once, so 0.4 s is enough to see it turn.
        UI.Open(typeof(ScreenMaskerPanel), LayerType.Loading, true);
        TestGame.Run(0.4f);
        Assert.NotEqual(0f, SpinnerAngle);

        UI.Close(typeof(ScreenMaskerPanel));
        // After closing, the angle stays the same through a further second.
        float angle = SpinnerAngle;
        TestGame.Run(1f);
        Assert.Equal(angle, SpinnerAngle);
    }

    [Fact]
    public void TooltipSitsOverTheMouseAndFlipsAtTheEdges()
    {
        TestGame.Boot();
        // A 240x80 tip: centred, 40 + 60 above the mouse.
        Assert.Equal(new Vector3(640f, 460f, 0f), TipAt(640f, 360f));
        Assert.Equal("tip", TextOf("UIRoot/Pop/TooltipPanel/ToolTip/Rect/Text"));
        // Near the right edge the tip sits 140 left of the mouse (half its 240 width plus 20).
        // Near the left edge it sits 140 to the right. Near the top it goes 100 below the mouse
        // instead of above.
        Assert.Equal(new Vector3(1130f, 460f, 0f), TipAt(1270f, 360f));
        Assert.Equal(new Vector3(145f, 460f, 0f), TipAt(5f, 360f));
        Assert.Equal(new Vector3(640f, 615f, 0f), TipAt(640f, 715f));

        // Opening another Pop panel hides the tip.
        UI.Open(typeof(TestPopPanel2), LayerType.Pop);
        Assert.False(Active("UIRoot/Pop/TooltipPanel/ToolTip"));
    }

    [Fact]
    public void TooltipKeepsItsLastTextAndHidesWhenAnotherPanelCloses()
    {
        TestGame.Boot();
        UI.Open(typeof(TestPopPanel2), LayerType.Pop);
        UI.Open(typeof(TooltipPanel), LayerType.Pop, "first");
        UI.Close(typeof(TooltipPanel));
        // Reopened without a text, the tip shows again with its previous text.
        UI.Open(typeof(TooltipPanel), LayerType.Pop);
        Assert.True(Active("UIRoot/Pop/TooltipPanel/ToolTip"));
        Assert.Equal("first", TextOf("UIRoot/Pop/TooltipPanel/ToolTip/Rect/Text"));

        // Closing a different panel hides the tip.
        UI.Close(typeof(TestPopPanel2));
        Assert.False(Active("UIRoot/Pop/TooltipPanel/ToolTip"));
        // Hidden, it stays hidden when reopened without a text, and shows again with a new one.
        UI.Open(typeof(TooltipPanel), LayerType.Pop);
        Assert.False(Active("UIRoot/Pop/TooltipPanel/ToolTip"));
        UI.Open(typeof(TooltipPanel), LayerType.Pop, "second");
        Assert.True(Active("UIRoot/Pop/TooltipPanel/ToolTip"));
    }

    [Fact]
    public void TestPanelsOpenAndPop3ClosesOnItsMask()
    {
        TestGame.Boot();
        UI.Open(typeof(TestMenuPanel), LayerType.Menu);
        UI.Open(typeof(TestPopPanel2), LayerType.Pop);
        UI.Open(typeof(TestPopPanel3), LayerType.Pop);
        Assert.True(Active("UIRoot/Menu/TestMenuPanel"));
        Assert.True(Active("UIRoot/Pop/TestPopPanel2"));

        // Pop3's mask closes only Pop3, and Pop2 beneath it stays open.
        TestGame.Click("UIRoot/Pop/TestPopPanel3/Masker");
        Assert.False(UI.IsOpen(typeof(TestPopPanel3)));
        Assert.False(Active("UIRoot/Pop/TestPopPanel3"));
        Assert.True(UI.IsOpen(typeof(TestPopPanel2)));
    }

    [Fact]
    public void PanelsSortByLayerAndOrderAndPausingIsCounted()
    {
        TestGame.Boot();
        UI.Open(typeof(BuildPreviewPanel), LayerType.Menu);
        UI.Open(typeof(TestMenuPanel), LayerType.Menu);
        Canvas menu = StandIn.Find("UIRoot/Menu/BuildPreviewPanel").GetComponent<Canvas>();
        Canvas test = StandIn.Find("UIRoot/Menu/TestMenuPanel").GetComponent<Canvas>();
        // The panel opened later sorts above. Reopening BuildPreviewPanel brings it back to the
        // top of the Menu layer.
        Assert.True(test.sortingOrder > menu.sortingOrder);
        UI.Open(typeof(BuildPreviewPanel), LayerType.Menu);
        Assert.True(menu.sortingOrder > test.sortingOrder);
        UI.Open(typeof(TestPopPanel2), LayerType.Pop);
        // A Pop panel sorts above every panel of the Menu layer.
        Assert.True(StandIn.Find("UIRoot/Pop/TestPopPanel2").GetComponent<Canvas>().sortingOrder > menu.sortingOrder);

        // Two pausing panels: time runs again only when both are closed.
        UI.Open(typeof(SceneLoadingPanel), LayerType.Loading, new SceneLoadingPanel.LoadingPanelArgs(new Loading(), () => { }));
        // Closing BuildPreviewPanel first leaves the loading panel's pause in place.
        UI.Close(typeof(BuildPreviewPanel));
        Assert.True(IsPause);
        UI.Close(typeof(SceneLoadingPanel));
        Assert.False(IsPause);
    }
}
