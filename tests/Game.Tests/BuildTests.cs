/*
 * Exercises buildings on a freshly booted game: research unlocking, daily upkeep, tower fire and
 * the loss of the Station, produce stores, cost tables, homes and jobs, removal, store stacks,
 * links between workshops and homes, and caves and hotels. Each test reaches the shared models
 * through static properties that look up Instance on every use. It changes buildings through
 * BuildModel, BuildProxy or TestGame.Make and advances time with TestGame.Run where an effect
 * needs updates. Item builds an item stack and Resident looks a resident unit up by id.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The buildings' economy, a building's life and the jobs, on the started game (a new game holds
/// the Station, a Home with a resident, a Workshop and an Arrow Tower).
/// </summary>
public class BuildTests
{
    private static BuildModel Builds => Model<BuildModel, BuildModelEventType>.Instance;
    private static WalletModel Wallet => Model<WalletModel, WalletModelEvent>.Instance;
    private static JobModel Jobs => Model<JobModel, BaseModelEvent>.Instance;
    private static List<long> Residents => Model<RiskerModel, RiskerModelEvent>.Instance.GetResidentList();

    private static ResidentActor Resident(long id)
    {
        return Singleton<MapManager>.Instance.GetUnit<ResidentActor>(id);
    }

    private static ItemVoData Item(int id, int amount)
    {
        // Only Id and Amount are set; every other ItemVo field keeps its default.
        ItemVoData item = new ItemVoData();
        item.Vo = new ItemVo();
        item.Vo.Id = id;
        item.Vo.Amount = amount;
        return item;
    }

    [Fact]
    public void ResearchUnlocksOnceAndADayChargesUpkeep()
    {
        TestGame.Boot();
        // The Hotel costs 50 research points; a new game has 40.
        Builds.UnlockBuild(6);
        Assert.False(Builds.IsUnlockBuild(6));
        // The failed unlock leaves the 40 points untouched.
        Assert.Equal(40, Wallet.Research);

        Wallet.Research = 120;
        Builds.UnlockBuild(6);
        Builds.UnlockBuild(6);
        Assert.True(Builds.IsUnlockBuild(6));
        // With 120 points the first unlock pays 50 and the repeat pays nothing, leaving 70.
        Assert.Equal(70, Wallet.Research);
        Assert.True(Model<TipModel, TipModelEventType>.Instance.HasNewBuildTip(6));

        // Four buildings of level 1 cost 2 gold each a day.
        int gold = Wallet.Gold;
        // 61 s of run time is expected to cover one day's upkeep: 4 × 2 = 8 gold.
        TestGame.Run(61);
        Assert.Equal(gold - 8, Wallet.Gold);
    }

    [Fact]
    public void ATowerShootsAnEnemyInRangeAndLosingTheStationEndsTheGame()
    {
        TestGame.Boot();
        BuildProxy tower = Builds.GetSingleBuild(BuildType.ArrowTower);
        // The enemy at (11,5) stands near the tower at (9,4) and opens one battle.
        EnemyActor enemy = EnemyActor.Create(new Vector2Int(11, 5), 1);
        Assert.Equal(1, Singleton<BattleManager>.Instance.GetBattleCount());

        // Atk 10 once a second on 200 HP.
        TestGame.Run(2.5f);
        // After 2.5 s two hits (180) are expected, with the range allowing 170 to 190. The next 20
        // s are ample for the 20 hits of 10 that clear 200, after which the tower counts the kill
        // and the battle ends.
        Assert.InRange(enemy.Vo.ProVo.Hp, 170, 190);
        TestGame.Run(20);
        Assert.True(enemy.IsDead);
        Assert.Equal(1, tower.Killed);
        Assert.Equal(0, Singleton<BattleManager>.Instance.GetBattleCount());

        // FixHp returns true here as 1000 takes all the Station's Hp; the Station is then gone and
        // the game pauses.
        Assert.True(Builds.GetSingleBuild(BuildType.Recruit).FixHp(-1000));
        Assert.False(Builds.HasBuild(BuildType.Recruit));
        Assert.True(Singleton<UpdateManager>.Instance.IsPause);
    }

    [Fact]
    public void ResidentsWorkTheProduceLineUntilTheStoreIsFull()
    {
        TestGame.Boot();
        BuildProxy workshop = Builds.GetSingleBuild(BuildType.Research);
        Assert.Equal(JobType.Produce, workshop.JobType);
        Assert.Equal(5, workshop.StoreCapacityMax);

        // 60 s fill the store to 5, after which the Workshop offers neither a job cache nor a
        // valid job to the first resident.
        TestGame.Run(60);
        Assert.Equal(5, workshop.StoreCapacity);
        Assert.False(Jobs.HasJobCache(JobType.Produce, workshop));
        Assert.False(workshop.HasAnyValidJob(Residents[0]));

        // Taking all 5 out empties the store, and production resumes within 10 s.
        workshop.RemoveItemFromStore(1, 5);
        Assert.Equal(0, workshop.StoreCapacity);
        TestGame.Run(10);
        Assert.True(workshop.StoreCapacity > 0);
    }

    [Fact]
    public void CostsAndLimitsFollowTheTables()
    {
        TestGame.Boot();
        // Wall: 5 + floor(level cost x 0.1).
        Assert.Equal(5, Builds.GetBuildCost(10, 1));
        // Level 2 gives 8, so that level's cost term floors to 3. A level or config id missing
        // from the tables gives 0, as does maintenance for level 9, while level 1 costs 2 a day.
        Assert.Equal(8, Builds.GetBuildCost(10, 2));
        Assert.Equal(11, Builds.GetBuildCost(10, 3));
        Assert.Equal(0, Builds.GetBuildCost(10, 9));
        Assert.Equal(0, Builds.GetBuildCost(99, 1));
        Assert.Equal(2, Builds.GetMaintainCost(1));
        Assert.Equal(0, Builds.GetMaintainCost(9));
        // Homes: 4 from explore level 0, 8 from level 2; the start is level 1.
        Assert.Equal(4, Builds.GetBuildAmountLimit(2));
        Assert.Equal(1, Builds.GetBuildAmount(2));
        // Buildings unlock free only with no parents and no cost; produce lines likewise.
        Assert.True(Builds.IsUnlockBuild(12));
        Assert.False(Builds.IsUnlockBuild(13));
        Assert.True(Builds.IsUnlockProduce(1));
        Assert.False(Builds.IsUnlockProduce(2));
    }

    [Fact]
    public void UpkeepWaitsWhileTheGameIsPausedAndRepairAllPaysEachLevel()
    {
        TestGame.Boot();
        int gold = Wallet.Gold;
        // While paused, 61 s pass with no upkeep; the world is resumed before the repairs.
        Singleton<UpdateManager>.Instance.Pause();
        TestGame.Run(61);
        Assert.Equal(gold, Wallet.Gold);
        Singleton<UpdateManager>.Instance.Resume();

        // With nothing damaged, RepairAllBuilds charges nothing. After the Home loses 30 and the
        // Station 50, the total is 20 whatever Hp each lost, and one repair pays it and leaves no
        // building needing repair (null, not an empty list).
        Builds.RepairAllBuilds();
        Assert.Equal(gold, Wallet.Gold);
        Builds.GetSingleBuild(BuildType.Home).FixHp(-30);
        Builds.GetSingleBuild(BuildType.Recruit).FixHp(-50);
        Assert.Equal(20, Builds.GetRepairAllCost());
        Builds.RepairAllBuilds();
        Assert.Equal(gold - 20, Wallet.Gold);
        Assert.Null(Builds.GetNeedRepairBuilds());

        // With 5 gold nothing is repaired: gold stays 5 and the Home keeps 70 Hp, 30 below the 100
        // it had after the full repair.
        Wallet.Gold = 5;
        Builds.GetSingleBuild(BuildType.Home).FixHp(-30);
        Builds.RepairAllBuilds();
        Assert.Equal(5, Wallet.Gold);
        Assert.Equal(70, Builds.GetSingleBuild(BuildType.Home).ProVo.Hp);
    }

    [Fact]
    public void AHomeHoldsOneResidentAndAnAssignedWorkerOwnsTheJob()
    {
        TestGame.Boot();
        BuildProxy home = Builds.GetSingleBuild(BuildType.Home);
        // BindWorker holds the resident id. Giving the Home to the second resident takes it from
        // the first, and relieving sets both sides to 0.
        long first = home.BindWorker;
        long second = Residents.Find(id => id != first);
        Builds.AssignHome(home.Id, second);
        Assert.Equal(0, Resident(first).Home);
        Assert.Equal(home.Id, Resident(second).Home);
        Builds.RelieveHome(second);
        Assert.Equal(0, home.BindWorker);
        Assert.Equal(0, Resident(second).Home);

        // A far workshop that no resident's home reaches.
        BuildProxy workshop = TestGame.Make(3, 16, 13);
        // An unassigned resident may take the far workshop's job. Once the second resident is
        // assigned, the job is that resident's alone; relieving clears both the workshop's workers
        // and the resident's AssignWorks.
        Assert.True(workshop.HasAnyValidJob(first));
        Builds.AssignProduceWork(workshop.Id, second);
        Assert.False(workshop.HasAnyValidJob(first));
        Assert.True(workshop.HasAnyValidJob(second));
        Assert.Contains(workshop, Resident(second).AssignWorks);
        Builds.RelieveProduceWork(second);
        Assert.Empty(workshop.BindWorkers);
        Assert.Empty(Resident(second).AssignWorks);

        // One worker at a time.
        workshop.TakeJob(first);
        // While the first resident holds the job, the second cannot take it and the job cache
        // drops it; abandoning the job puts it back.
        Assert.False(workshop.HasAnyValidJob(second));
        Assert.False(Jobs.HasJobCache(JobType.Produce, workshop));
        workshop.AbandonJob(first);
        Assert.True(Jobs.HasJobCache(JobType.Produce, workshop));
    }

    [Fact]
    public void RemovingABuildingTurnsItsCellsToGrassAndFreesItsResident()
    {
        TestGame.Boot();
        BuildProxy home = Builds.GetSingleBuild(BuildType.Home);
        long resident = home.BindWorker;
        MapModel map = Model<MapModel, MapModelEventType>.Instance;
        // The Home's cell is Blocked while it stands.
        Assert.Equal(AStarNodeState.Blocked, map.GetNode(home.IsoPosition).Type);

        GameObject homeGo = home.gameObject;
        Builds.RemoveBuild(home.Id);
        // It leaves the map: hidden, its proxy gone at the frame's end.
        Assert.False(homeGo.activeSelf);
        Assert.False(Builds.HasBuild(home.Id));
        Assert.Null(Builds.GetBuild(home.IsoPosition));
        Assert.False(map.MapVo.Builds.ContainsKey(home.Id));
        // The cell turns to a Grass tile with a Buildable node, and the resident's Home becomes 0.
        Assert.Equal(TileRuleType.Grass, map.GetTile(home.IsoPosition).RuleType);
        Assert.Equal(AStarNodeState.Buildable, map.GetNode(home.IsoPosition).Type);
        Assert.Equal(0, Resident(resident).Home);
    }

    [Fact]
    public void TheStoreMergesStacksDropsEmptyOnesAndWarnsWhenEmpty()
    {
        TestGame.Boot();
        // A tailor beside the home: a produce building with a linked home, so only an empty
        // store warns.
        BuildProxy tailor = TestGame.Make(4, 8, 1);
        // TipEmpty shows at first because the store is still empty.
        GameObject warning = tailor.transform.Find("TipEmpty").gameObject;
        Assert.True(tailor.HasValidWorker());
        Assert.True(warning.activeSelf);
        Assert.Equal(4, tailor.StoreCapacityMax);

        // Stacks of one item merge into a single entry keyed by item id: 1 + 2 + 0 gives 3, and
        // the empty stack adds nothing.
        tailor.AddItemToStore(Item(3, 1));
        tailor.AddItemToStore(Item(3, 2));
        tailor.AddItemToStore(Item(3, 0));
        Assert.Equal(3, tailor.GetItemAmount(3));
        Assert.Equal(3, tailor.Vo.Store[3].Amount);
        Assert.False(warning.activeSelf);
        Assert.True(tailor.HasItem(3, 3));
        Assert.False(tailor.HasItem(3, 4));
        Assert.Equal("Coat", tailor.GetAnyItem().Lo.Name);

        // A fourth coat fills the capacity of 4, so the tailor offers no job.
        tailor.AddItemToStore(Item(3, 1));
        Assert.False(tailor.HasAnyValidJob(Residents[0]));

        // Asking for 9 out of 4 removes the entry rather than leaving a negative amount, which
        // empties the store and brings the warning back.
        tailor.RemoveItemFromStore(3, 9);
        Assert.Null(tailor.GetItem(3));
        Assert.Empty(tailor.Vo.Store);
        Assert.True(warning.activeSelf);
    }

    [Fact]
    public void AWorkshopLinksHomesThatComeAndGoInItsRange()
    {
        TestGame.Boot();
        BuildProxy workshop = Builds.GetSingleBuild(BuildType.Research);
        // Relieving the only resident with a home leaves the workshop with no worker.
        Builds.RelieveHome(Builds.GetSingleBuild(BuildType.Home).BindWorker);
        Assert.False(workshop.HasValidWorker());

        // A new home in range takes a homeless resident and links to the workshop.
        BuildProxy home = TestGame.Make(2, 5, 7);
        Assert.True(home.BindWorker > 0);
        Assert.True(workshop.HasValidWorker());

        // A removed home is unlinked and the workshop warns that it has no worker.
        GameObject warning = workshop.transform.Find("TipEmpty").gameObject;
        Assert.False(warning.activeSelf);
        Builds.RemoveBuild(home.Id);
        Assert.False(workshop.HasValidWorker());
        Assert.True(warning.activeSelf);

        // A produce building made while no home stands links the homes built later.
        Builds.RemoveBuild(Builds.GetSingleBuild(BuildType.Home).Id);
        // The tailor stands at (5,6) and the later Home at (6,7).
        BuildProxy tailor = TestGame.Make(4, 5, 6);
        TestGame.Make(2, 6, 7);
        Assert.True(tailor.HasValidWorker());
    }

    [Fact]
    public void CavesAndHotelsRewardThenRest()
    {
        TestGame.Boot();
        BuildProxy cave = TestGame.Make(8, 16, 13);
        BuildProxy hotel = TestGame.Make(6, 16, 15);
        // The hotel starts with a task, and both buildings offer their jobs.
        Assert.True(hotel.Vo.JobTask > 0);
        Assert.True(Jobs.HasJobCache(JobType.Cave, cave));
        Assert.True(Jobs.HasJobCache(JobType.Visitor, hotel));
        int research = Wallet.Research;
        int gold = Wallet.Gold;

        long worker = Residents[0];
        // Running the cave's job adds 10 research and the hotel's adds 20 gold. The cave then
        // cools down and offers no job until 31 s have passed.
        cave.TakeJob(worker);
        cave.ExecuteJobTask(worker);
        hotel.ExecuteJobTask(worker);
        Assert.Equal(research + 10, Wallet.Research);
        Assert.Equal(gold + 20, Wallet.Gold);
        Assert.True(cave.IsCoolTimeRunning);
        Assert.False(cave.HasAnyValidJob(worker));

        TestGame.Run(31);
        Assert.False(cave.IsCoolTimeRunning);
        Assert.True(Jobs.HasJobCache(JobType.Cave, cave));

        // Removing the hotel ends its visitor group.
        Builds.RemoveBuild(hotel.Id);
        Assert.False(Model<VisitorModel, VisitorModelEventType>.Instance.HasVisitorGroup(hotel.Id));
    }
}
