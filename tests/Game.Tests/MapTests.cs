/*
 * Drives a freshly booted game through TestGame and checks the map: paths from MapManager, ground
 * kept in the map model, the debug mover, the camera and the placement of a building. Each test
 * boots its own game first, so tiles filled by one test do not carry into the next. Cells turns
 * world path points back into iso cells so that the assertions compare grid coordinates.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The map's cells, paths, units and camera, the debug mover and a building's roads.
/// </summary>
public class MapTests
{
    /// <summary>
    /// Read on each use rather than cached, because every Boot clears the model and singleton
    /// instances and the next access creates new ones.
    /// </summary>
    private static MapModel Map
    {
        get { return Model<MapModel, MapModelEventType>.Instance; }
    }

    private static MapManager Manager
    {
        get { return Singleton<MapManager>.Instance; }
    }

    /// <summary>
    /// Maps each world point of a path to the iso cell under it, so a path can be checked cell by
    /// cell.
    /// </summary>
    private static List<Vector2Int> Cells(List<Vector3> path)
    {
        return path.ConvertAll(p => Manager.GetIsoPosition(p));
    }

    [Fact]
    public void DebugMoverWalksToTheClickedRoadAndIgnoresABlockedCell()
    {
        TestGame.Boot();
        // Adding the AStarPlayer component is all the setup the mover needs before it reacts to
        // the clicks below.
        AStarPlayer player = new GameObject("AStarPlayer").AddComponent<AStarPlayer>();
        Vector2Int road = new Vector2Int(10, 8);
        TestGame.ClickCell(road.x, road.y);
        // Fifteen seconds of frames gives the mover time to reach (10, 8). The expected position
        // is that cell's world point after FixActorPositionZ.
        TestGame.Run(15f);
        Assert.Equal(IsometricUtils.FixActorPositionZ(Manager.GetWorldPosition(road)), player.transform.position);

        // The Station's cell is blocked: no path, the mover stays.
        TestGame.ClickCell(4, 3);
        TestGame.Run(3f);
        // It is still on (10, 8) three seconds later, so the click on the blocked cell started no
        // move.
        Assert.Equal(road, Manager.GetIsoPosition(player.transform.position));
    }

    [Fact]
    public void RoadAccessExitAndPathFollowTheGround()
    {
        TestGame.Boot();
        BuildModel builds = Model<BuildModel, BuildModelEventType>.Instance;
        BuildProxy station = builds.GetSingleBuild(BuildType.Recruit);
        // From the world origin, the Station's exit is (4, 2), the road cell beside its blocked
        // cell (4, 3).
        Assert.Equal(new Vector2Int(4, 2), station.GetNearExitIsoPosition(Vector3.zero));
        List<Vector2Int> cells = Cells(builds.FindPathToBuild(Vector3.zero, station));
        // A path to a building ends on its exit cell, not on the building's own cell.
        Assert.Equal(new Vector2Int(4, 2), cells[cells.Count - 1]);

        // The Home's only road goes: it turns invalid, has no path, and its exit falls back to the
        // map's nearest road.
        BuildProxy home = builds.GetBuild(new Vector2Int(7, 3));
        // Turning (7, 2) into buildable grass takes away the Home's road.
        Manager.FillMapTile(7, 2, TileRuleType.Grass, AStarNodeState.Buildable);
        Assert.False(home.IsValid);
        Assert.Null(builds.FindPathToBuild(Vector3.zero, home));
        Assert.Equal(new Vector2Int(6, 2), home.GetNearExitIsoPosition(home.Position));
    }

    [Fact]
    public void ChangedGroundIsSavedButUnknownCellsCannotChange()
    {
        TestGame.Boot();
        // (0, 0) lies in the known map and takes the change. (0, 23) does not, so it stays blocked
        // grass, as the next two assertions check.
        Manager.FillMapTile(new Vector2Int(0, 0), TileRuleType.Road, AStarNodeState.Walkable);
        Manager.FillMapTile(new Vector2Int(0, 23), TileRuleType.Road, AStarNodeState.Walkable);
        Assert.Equal(TileRuleType.Grass, Map.GetTile(0, 23).RuleType);
        Assert.Equal(AStarNodeState.Blocked, Map.GetNode(0, 23).Type);
        // The build count is kept so the reload can be checked to neither lose nor duplicate
        // buildings.
        int builds = Map.MapVo.Builds.Count;

        // Restart quits, which saves the models, then boots on the same folder, so what follows is
        // read back from the save.
        TestGame.Restart();
        Assert.Equal(TileRuleType.Road, Map.GetTile(0, 0).RuleType);
        Assert.Equal(AStarNodeState.Walkable, Map.GetNode(0, 0).Type);
        Assert.Equal(builds, Map.MapVo.Builds.Count);
        Assert.Equal(AStarNodeState.Blocked, Map.GetNode(4, 3).Type);
    }

    [Fact]
    public void PathsGoAroundBlockedCellsAndAreNullWithoutAWay()
    {
        TestGame.Boot();
        // Start (12, 9) and end (16, 9) lie on either side of the wall at x = 14, so the only way
        // through is the gap at (14, 5).
        Vector3 start = Manager.GetWorldPosition(new Vector2Int(12, 9));
        Vector2Int end = new Vector2Int(16, 9);
        // A wall across the known map with one gap.
        for (int y = 0; y < 20; y++)
        {
            Manager.FillMapTile(14, y, TileRuleType.Grass, AStarNodeState.Blocked);
        }
        Manager.FillMapTile(14, 5, TileRuleType.Grass, AStarNodeState.Buildable);

        List<Vector3> path = Manager.FindPath(start, end, false, true);
        List<Vector2Int> cells = Cells(path);
        Assert.Equal(new Vector2Int(12, 9), cells[0]);
        Assert.Equal(end, cells[cells.Count - 1]);
        Assert.Contains(new Vector2Int(14, 5), cells);
        for (int i = 0; i < cells.Count; i++)
        {
            Assert.NotEqual(AStarNodeState.Blocked, Map.GetNode(cells[i]).Type);
            // A Manhattan distance of 1 between neighbours means the unsmoothed path steps only to
            // one of the four adjacent cells, never diagonally and never skipping a cell.
            Assert.True(i == 0 || VectorUtils.Manhattan(cells[i - 1], cells[i]) == 1);
        }
        // Smoothing keeps fewer points and no straight leg crosses the wall.
        List<Vector3> smooth = Manager.FindPath(start, end, true, true);
        Assert.True(smooth.Count < path.Count);
        for (int i = 1; i < smooth.Count; i++)
        {
            // Each leg is sampled every 0.02 of its length, about fifty points, and every sample
            // must fall on a cell that is not blocked.
            for (float t = 0; t <= 1f; t += 0.02f)
            {
                Vector3 p = smooth[i - 1] + (smooth[i] - smooth[i - 1]) * t;
                Assert.NotEqual(AStarNodeState.Blocked, Map.GetNode(Manager.GetIsoPosition(p)).Type);
            }
        }
        // Without offset the points are the cells' bottom corners.
        Assert.Equal(IsometricUtils.GetWorldPosition(end, false).y, Manager.FindPath(start, end, false, false)[cells.Count - 1].y);

        // A blocked or unknown end, or a closed wall, gives no path; a building is reached when
        // its blocked cell may end the path.
        Manager.FillMapTile(14, 5, TileRuleType.Grass, AStarNodeState.Blocked);
        Assert.Null(Manager.FindPath(start, end, true, true));
        // (14, 9) is a wall cell and (3, 22) is outside the known map.
        Assert.Null(Manager.FindPath(start, new Vector2Int(14, 9), true, true));
        Assert.Null(Manager.FindPath(start, new Vector2Int(3, 22), true, true));
        Vector3 station = Manager.GetWorldPosition(new Vector2Int(4, 3));
        // The fifth argument decides whether a blocked cell may end the path. False refuses the
        // Station's cell, and true lets the path stop on it.
        Assert.Null(Manager.FindPath(start, station, true, true, false));
        List<Vector2Int> toStation = Cells(Manager.FindPath(start, station, true, true, true));
        Assert.Equal(new Vector2Int(4, 3), toStation[toStation.Count - 1]);
    }

    [Fact]
    public void NearestRoadSkipsUnknownPartsAndActorsHideAndThink()
    {
        TestGame.Boot();
        // The road at x = 10 runs into the unknown part; the nearest known road cell is (10, 19).
        Assert.Equal(new Vector2Int(10, 19), Manager.GetNearValidRoadIsoPosition(Manager.GetWorldPosition(new Vector2Int(10, 23)), false));

        // HideActors and ShowActors switch the active state of the Map/Actors object.
        Manager.HideActors();
        Assert.False(StandIn.Find("Map/Actors").activeSelf);
        Manager.ShowActors();
        Assert.True(StandIn.Find("Map/Actors").activeSelf);
    }

    [Fact]
    public void CameraTransitionMovesOverTimeAndSetPositionAtOnce()
    {
        TestGame.Boot();
        CameraManager camera = Singleton<CameraManager>.Instance;
        // The arguments are zoom, then x and y, as the final checks show: zoom 3 at (4, 5).
        camera.TransitionTo(3f, 4f, 5f);
        TestGame.Run(0.1f);
        // After 0.1 s the move is still running and x is short of 4. By 0.6 s in total it has
        // ended exactly on target.
        Assert.True(camera.IsTransition);
        Assert.True(Camera.main.transform.position.x < 4f);
        TestGame.Run(0.5f);
        Assert.False(camera.IsTransition);
        // The camera keeps z at -10 through the transition and through SetPosition.
        Assert.Equal(new Vector3(4f, 5f, -10f), Camera.main.transform.position);
        Assert.Equal(3f, camera.Zoom);

        camera.SetPosition(-1f, 2f);
        // SetPosition takes effect at once, with no frames run.
        Assert.Equal(new Vector3(-1f, 2f, -10f), Camera.main.transform.position);
    }

    [Fact]
    public void DefaultBuildMonoPlacesItsBuildingAtItsCell()
    {
        TestGame.Boot();
        GameObject go = (GameObject)Object.Instantiate(Singleton<GameResMgr>.Instance.GetPrefab("Build_Proxy", PrefabSubFolderName.Builds));
        // The prefab instance is given only a cell. One short run later its BuildProxy reports
        // that same cell.
        go.AddComponent<DefaultBuildMono>().IsoPosition = new Vector2Int(3, 7);
        TestGame.Run(0.1f);
        Assert.Equal(new Vector2Int(3, 7), go.GetComponent<BuildProxy>().IsoPosition);
    }
}
