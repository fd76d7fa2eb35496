/*
 * Drives the input modes through simulated clicks and drags on map cells. Each test Boots, starts
 * a mode through a manager singleton and clicks with TestGame.ClickCell, where a third argument of
 * 1 is the right button. It then checks gold, tiles, path nodes, pause state, panels and the
 * message read by Pop. Act sends two clicks on one cell, Pop reads and clears the shown message,
 * At finds the building at a cell, and Mode reads the current input type. Modes that pause the
 * world while open are expected to resume it when a right click returns to Common.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The input modes, driven by mouse clicks on the map of the started game (a new game holds the
/// 2x2 Station at (4,3), a Home at (7,3) with a resident, a Workshop at (3,5) and an Arrow Tower at
/// (9,4); roads run along x = 2 and y = 2; the camera centres the Station's cell).
/// </summary>
public class InputTests
{
    private static BuildModel Builds => Model<BuildModel, BuildModelEventType>.Instance;
    private static WalletModel Wallet => Model<WalletModel, WalletModelEvent>.Instance;
    private static MapModel Map => Model<MapModel, MapModelEventType>.Instance;
    private static InputType Mode => Singleton<InputManager>.Instance.Type;

    /// <summary>
    /// The first click brings the preview to the cell, the second acts on it.
    /// </summary>
    private static void Act(int x, int y)
    {
        // A single click is enough when the preview already sits on the cell, as after a drag or
        // on the Station's cell where the move preview starts.
        TestGame.ClickCell(x, y);
        TestGame.ClickCell(x, y);
    }

    /// <summary>
    /// The message shown over the screen since the last call.
    /// </summary>
    private static string Pop()
    {
        // Gives null when the message object is absent; otherwise the text is cleared after
        // reading, so the next call sees only a message shown after this one.
        GameObject go = StandIn.Find("PopMsg/Text");
        if (go == null)
        {
            return null;
        }
        Text text = go.GetComponent<Text>();
        string message = text.text;
        text.text = null;
        return message;
    }

    private static BuildProxy At(int x, int y)
    {
        return Builds.GetBuild(new Vector2Int(x, y));
    }

    [Fact]
    public void PlacingAStructurePaysItsCostAndCreatesIt()
    {
        TestGame.Boot();
        int gold = Wallet.Gold;
        // Config 2 is a Home; opening its preview switches to BuildPreview and pauses the world.
        Singleton<BuildPreviewManager>.Instance.PreviewBuild(2);
        Assert.Equal(InputType.BuildPreview, Mode);
        Assert.True(Singleton<UpdateManager>.Instance.IsPause);

        // Dragged from the screen centre and dropped, the preview stays there unbuilt; a click on
        // it builds.
        TestGame.DragCell(4, 3, 6, 6);
        TestGame.Run(0.2f);
        Assert.Null(At(6, 6));
        // One click builds because the preview is already there; it charges the level-1 cost and
        // returns to Common, unpaused.
        TestGame.ClickCell(6, 6);
        Assert.Equal(2, At(6, 6).Lo.id);
        Assert.Equal(gold - Builds.GetBuildCost(2, 1), Wallet.Gold);
        Assert.Equal(InputType.Common, Mode);
        Assert.False(Singleton<UpdateManager>.Instance.IsPause);
    }

    [Fact]
    public void RoadModeLaysPaidRoadUntilARightClick()
    {
        TestGame.Boot();
        int gold = Wallet.Gold;
        Singleton<BuildRoadManager>.Instance.StartBuildRoad();
        Act(6, 6);
        Act(6, 7);
        // Two road cells cost 4 gold, 2 each, and each becomes a Road tile with a Walkable node;
        // the mode stays open for more road.
        Assert.Equal(TileRuleType.Road, Map.GetTile(6, 6).RuleType);
        Assert.Equal(AStarNodeState.Walkable, Map.GetNode(6, 7).Type);
        Assert.Equal(gold - 4, Wallet.Gold);
        Assert.Equal(InputType.RoadPreview, Mode);

        // The right click ends road mode and resumes the world.
        TestGame.ClickCell(6, 6, 1);
        Assert.Equal(InputType.Common, Mode);
        Assert.False(Singleton<UpdateManager>.Instance.IsPause);
    }

    [Fact]
    public void WallModePlacesWallsWhoseSpritesFollowTheirNeighbours()
    {
        TestGame.Boot();
        Singleton<BuildPreviewManager>.Instance.PreviewBuild(10);
        Assert.Equal(InputType.WallPreview, Mode);
        Act(6, 6);
        SpriteRenderer first = At(6, 6).transform.Find("TextureContainer").GetComponentsInChildren<SpriteRenderer>()[0];
        // The lone wall's sprite name is kept to check that a neighbour changes it.
        string alone = first.sprite.name;

        Act(7, 6);
        Assert.Equal(BuildType.Wall, At(7, 6).Lo.Type);
        // After the neighbour at (7,6) the sprite is the one GetWallTileSprite picks for (6,6),
        // and the mode stays open for more walls.
        Assert.NotEqual(alone, first.sprite.name);
        Assert.Equal(Builds.GetWallTileSprite(new Vector2Int(6, 6)).name, first.sprite.name);
        Assert.Equal(InputType.WallPreview, Mode);
    }

    [Fact]
    public void MovingABuildingPaysAndKeepsItsResident()
    {
        TestGame.Boot();
        int gold = Wallet.Gold;
        long resident = At(7, 3).BindWorker;
        Singleton<BuildMoveManager>.Instance.StartMoveHandler();
        // The first Act picks up the Home at (7,3) and the second drops it at (6,6).
        Act(7, 3);
        Act(6, 6);

        BuildProxy home = At(6, 6);
        // The moved Home keeps id 2, its old cell becomes Buildable, the move cost is paid and the
        // resident's Home is still 2.
        Assert.Equal(2, home.Id);
        Assert.Null(At(7, 3));
        Assert.Equal(AStarNodeState.Buildable, Map.GetNode(7, 3).Type);
        Assert.Equal(gold - Builds.GetMoveBuildCost(), Wallet.Gold);
        Assert.Equal(resident, home.BindWorker);
        Assert.Equal(2, Singleton<MapManager>.Instance.GetUnit<ResidentActor>(resident).Home);
    }

    [Fact]
    public void DismantleModeRemovesTheBuildingAfterItsCountdown()
    {
        TestGame.Boot();
        int gold = Wallet.Gold;
        Singleton<DismantleManager>.Instance.StartDismantle();
        TestGame.Run(0.1f);
        // The marker, dragged from the Station's cell and dropped on the Home, stays there and
        // dismantles nothing; a click on it does.
        TestGame.DragCell(4, 3, 7, 3);
        TestGame.Run(0.2f);
        Assert.Equal(gold, Wallet.Gold);
        TestGame.ClickCell(7, 3);
        Assert.Equal("Home will be dismantled in 5 seconds.", Pop());
        // The click charges the dismantle cost at once and announces a 5 s countdown.
        Assert.Equal(gold - Builds.GetDismantleBuildCost(), Wallet.Gold);

        // The right click only leaves the mode; 6 s later the countdown has run out and the Home
        // is gone.
        TestGame.ClickCell(7, 3, 1);
        TestGame.Run(6);
        Assert.Null(At(7, 3));
        Assert.Equal("Home has been dismantled.", Pop());
    }

    [Fact]
    public void RepairModeRestoresADamagedBuildingForItsLevelCost()
    {
        TestGame.Boot();
        int gold = Wallet.Gold;
        BuildProxy home = At(7, 3);
        // Hp is set to 40 directly, so the repair should restore it to HpMax for the level-1 cost.
        home.ProVo.Hp = 40;
        Singleton<RepairManager>.Instance.StartRepair();
        TestGame.Run(0.1f);
        // Dropped on the Home after a drag, the marker repairs nothing; a click on it repairs.
        TestGame.DragCell(4, 3, 7, 3);
        Assert.Equal(40, home.ProVo.Hp);
        TestGame.ClickCell(7, 3);
        Assert.Equal(home.ProVo.HpMax, home.ProVo.Hp);
        Assert.Equal(gold - Builds.GetRepairCost(1), Wallet.Gold);
    }

    [Fact]
    public void AClickSelectsABuildingAndAClickElsewhereBringsTheBuildMenuBack()
    {
        TestGame.Boot();
        TestGame.ClickCell(7, 3);
        // Half a second of run time follows the click before the panels are checked.
        TestGame.Run(0.5f);
        Assert.True(At(7, 3).IsSelectBuild);
        Assert.True(Singleton<UIManager>.Instance.IsOpen(typeof(SelectBuildMenuPanel)));
        Assert.False(Singleton<UIManager>.Instance.IsOpen(typeof(BottomMenuPanel)));

        // A click on the empty cell (6,6) deselects the Home and swaps the panels back.
        TestGame.ClickCell(6, 6);
        Assert.False(At(7, 3).IsSelectBuild);
        Assert.False(Singleton<UIManager>.Instance.IsOpen(typeof(SelectBuildMenuPanel)));
        Assert.True(Singleton<UIManager>.Instance.IsOpen(typeof(BottomMenuPanel)));
    }

    [Fact]
    public void AModeStartedOverAnotherEndsItAndARightClickResumesTheWorld()
    {
        TestGame.Boot();
        Singleton<BuildPreviewManager>.Instance.PreviewBuild(10);
        // Opening the Home preview hides the wall preview object, and starting dismantle hides the
        // Home preview, so only the latest mode's marker stays active.
        Singleton<BuildPreviewManager>.Instance.PreviewBuild(2);
        Assert.False(StandIn.Find("Map/Builds/PreviewWallPreview").activeSelf);
        Singleton<DismantleManager>.Instance.StartDismantle();
        Assert.False(StandIn.Find("Map/Builds/PreviewBuildPreview").activeSelf);

        // The right click leaves dismantle, resumes the world and hides its marker; a new wall
        // preview then opens normally.
        TestGame.ClickCell(6, 6, 1);
        Assert.Equal(InputType.Common, Mode);
        Assert.False(Singleton<UpdateManager>.Instance.IsPause);
        Assert.False(StandIn.Find("Map/Builds/Dismantle_Id:-1").activeSelf);
        Singleton<BuildPreviewManager>.Instance.PreviewBuild(10);
        Assert.Equal(InputType.WallPreview, Mode);
    }

    [Fact]
    public void AClickOnAnyCellOfALargeBuildingSelectsIt()
    {
        TestGame.Boot();
        // The Station is 2x2 at (4,3), so (5,4) is its far corner and still selects it.
        TestGame.ClickCell(5, 4);
        Assert.True(At(4, 3).IsSelectBuild);
    }

    [Fact]
    public void RoadsLaidOrRemovedBesideABuildingChangeItsRoadAccessAndJob()
    {
        TestGame.Boot();
        // Config 3 at (5,5) has no road beside it, as roads run along x = 2 and y = 2, so it is
        // invalid.
        BuildProxy workshop = TestGame.Make(3, 5, 5);
        JobModel jobs = Model<JobModel, BaseModelEvent>.Instance;
        Assert.False(workshop.IsValid);

        Singleton<BuildRoadManager>.Instance.StartBuildRoad();
        Act(6, 5);
        TestGame.ClickCell(6, 5, 1);
        // A road at (6,5) makes it valid with a job cache, and dismantling that road undoes both.
        Assert.True(workshop.IsValid);
        Assert.True(jobs.HasJobCache(JobType.Produce, workshop));

        Singleton<DismantleManager>.Instance.StartDismantle();
        Act(6, 5);
        Assert.False(workshop.IsValid);
        Assert.False(jobs.HasJobCache(JobType.Produce, workshop));
    }

    [Fact]
    public void PlacingIsRefusedOnTakenCellsAndWithoutGoldAndARightClickCancels()
    {
        TestGame.Boot();
        int gold = Wallet.Gold;
        int count = Builds.GetBuildAmount();
        Singleton<BuildPreviewManager>.Instance.PreviewBuild(2);
        // On the Workshop, and on a cell of the Station's footprint that is not its anchor.
        Act(3, 5);
        Assert.Equal("This place is taken.", Pop());
        Act(5, 4);
        Assert.Equal("This place is taken.", Pop());

        // 3 gold is below the Home's cost, so nothing is built and the count stays.
        Wallet.Gold = 3;
        Act(6, 6);
        Assert.Equal("Not enough gold.", Pop());
        Assert.Equal(count, Builds.GetBuildAmount());

        // The right click cancels the preview and hides it.
        TestGame.ClickCell(6, 6, 1);
        Assert.Equal(InputType.Common, Mode);
        Assert.False(Singleton<UpdateManager>.Instance.IsPause);
        Assert.False(StandIn.Find("Map/Builds/PreviewBuildPreview").activeSelf);

        // A road only goes on buildable grass.
        Wallet.Gold = gold;
        Singleton<BuildRoadManager>.Instance.StartBuildRoad();
        // (6,2) lies on the road along y = 2 and (3,5) under the Workshop, so both are refused and
        // no gold is spent.
        Act(6, 2);
        Assert.Equal("This place is taken.", Pop());
        Act(3, 5);
        Assert.Equal("This place is taken.", Pop());
        Assert.Equal(gold, Wallet.Gold);
    }

    [Fact]
    public void MovingIsRefusedOnTakenCellsWithoutGoldOrWhileDismantling()
    {
        TestGame.Boot();
        int gold = Wallet.Gold;
        Singleton<BuildMoveManager>.Instance.StartMoveHandler();
        // The Workshop is picked up at (3,5), and dropping it on the Home is refused.
        Act(3, 5);
        Act(7, 3);
        Assert.Equal("This place is taken.", Pop());
        Wallet.Gold = 5;
        Act(6, 6);
        Assert.Equal("Not enough gold.", Pop());
        // With 5 gold the move to (6,6) is refused and the Workshop keeps its cell.
        Assert.Equal(3, At(3, 5).Id);

        // Dropped back on its own cell the Workshop stays, for free.
        Act(3, 5);
        Assert.Equal(5, Wallet.Gold);
        TestGame.ClickCell(3, 5, 1);

        Wallet.Gold = gold;
        // The Home (id 2) is put under dismantling, and Pop clears that message so the next one
        // read is the refusal.
        Singleton<DismantleManager>.Instance.DismantleBuild(2);
        Pop();
        Singleton<BuildMoveManager>.Instance.StartMoveHandler();
        Act(7, 3);
        Assert.Equal("This building is already being dismantled.", Pop());
    }

    [Fact]
    public void DismantlingAndRepairingAreRefusedWithTheirReasons()
    {
        TestGame.Boot();
        DismantleManager dismantle = Singleton<DismantleManager>.Instance;
        RepairManager repair = Singleton<RepairManager>.Instance;
        int gold = Wallet.Gold;

        // Id 1 is the Station and may not be dismantled; the Home may be, but only once.
        Assert.False(dismantle.DismantleBuild(1));
        Assert.Equal("This building cannot be dismantled.", Pop());
        Assert.True(dismantle.DismantleBuild(2));
        Pop();
        Assert.False(dismantle.DismantleBuild(2));
        Assert.Equal("This building is already being dismantled.", Pop());

        // A rally point stays while an enemy is about.
        BuildProxy rally = TestGame.Make(7, 6, 3);
        // The rally point, config 7 at (6,3), is refused while an enemy exists.
        EnemyActor.Create(new Vector2Int(12, 12), 1);
        Assert.False(dismantle.DismantleBuild(rally.Id));
        Assert.Equal("Cannot dismantle the rally point while exploring.", Pop());

        Wallet.Gold = 0;
        // With no gold, both dismantling and repairing the damaged Workshop are refused, and its
        // Hp stays 30 below its maximum.
        Assert.False(dismantle.DismantleBuild(3));
        Assert.Equal("Not enough gold.", Pop());
        BuildProxy workshop = At(3, 5);
        workshop.FixHp(-30);
        repair.RepairBuild(3);
        Assert.Equal("Not enough gold.", Pop());
        Assert.Equal(workshop.ProVo.HpMax - 30, workshop.ProVo.Hp);

        Wallet.Gold = gold;
        // Id 4 is the tower, still at full Hp, so it needs no repair.
        repair.RepairBuild(4);
        Assert.Equal("This building does not need repair.", Pop());
        // Only the World part of the map can be changed.
        Map.GetTile(workshop.IsoPosition).PartType = PartType.Race;
        Assert.False(dismantle.DismantleBuild(3));
        Assert.Equal("This area cannot be changed.", Pop());
        // With gold restored, none of the refusals after that point charged anything.
        Assert.Equal(gold, Wallet.Gold);
    }

    [Fact]
    public void AMovedBuildingMayOverlapTheCellsItLeaves()
    {
        TestGame.Boot();
        Singleton<BuildMoveManager>.Instance.StartMoveHandler();
        // The preview starts on the Station's cell, so one click picks it up.
        TestGame.ClickCell(4, 3);
        // Dropped one cell right, the Station's new footprint covers cells it left; the old anchor
        // (4,3) becomes Buildable.
        Act(5, 3);
        Assert.Equal(BuildType.Recruit, At(5, 3).Lo.Type);
        Assert.Null(At(4, 3));
        Assert.Equal(AStarNodeState.Buildable, Map.GetNode(4, 3).Type);
    }
}
