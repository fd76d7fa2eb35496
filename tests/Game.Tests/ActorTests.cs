/*
 * Exercises the resident side of the started game. Each test calls TestGame.Boot, picks residents
 * through the Resident, StillResident or Worker helpers, and changes their data (RiskerVo fields,
 * Happiness, Health, IdeaStateType, job tasks). It then either calls ActorProUtils and other
 * helpers directly, or lets TestGame.Run advance time so ideas, rescues, bubbles and view ranges
 * update. The model properties and helpers keep no state of their own: they look everything up
 * again through the shared Instance singletons and the MapManager, so they see whatever those hold
 * at the moment of the call. Several tests depend on the order of the resident list, which the
 * helpers walk from the front.
 */
using System.Collections.Generic;
using System.Globalization;
using Actor;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Residents' stats, texts, choices, ideas, bubbles and the enemies they see.
/// </summary>
public class ActorTests
{
    static RiskerModel Risker => Model<RiskerModel, RiskerModelEvent>.Instance;
    static BuildModel Build => Model<BuildModel, BuildModelEventType>.Instance;
    static JobModel Job => Model<JobModel, BaseModelEvent>.Instance;

    /// <summary>
    /// The resident with the default map's one home (it got it first), or a homeless one.
    /// </summary>
    static RiskerActor Resident(bool hasHome)
    {
        // Walks the resident list front to back and returns the first resident whose home state
        // matches, so with several homeless residents the earliest one in the list is chosen; when
        // none matches the result is null.
        List<long> list = Risker.GetResidentList();
        for (int i = 0; i < list.Count; i++)
        {
            RiskerActor actor = MapManager.Instance.GetUnit<RiskerActor>(list[i]);
            // A Home id above zero counts as having a home; zero, the value BuildTests reads after
            // a home is relieved, counts as homeless.
            if ((actor.Home > 0) == hasHome)
            {
                return actor;
            }
        }
        return null;
    }

    /// <summary>
    /// A resident whose state has no ideas, so nothing it does gets in a test's way.
    /// </summary>
    static RiskerActor StillResident(bool hasHome)
    {
        RiskerActor actor = Resident(hasHome);
        // The broken-off-job test shows this setter clearing CurIdea and freeing the resident's
        // job within the same call, with no time run in between.
        actor.IdeaStateType = IdeaStateType.BattleActor;
        return actor;
    }

    /// <summary>
    /// Looked up again on every use as the single building of type Research, which the tests call
    /// the Workshop.
    /// </summary>
    static BuildProxy Workshop => Build.GetSingleBuild(BuildType.Research);

    /// <summary>
    /// The resident with the home, made diligent (its work idea always hits) and started again.
    /// </summary>
    static RiskerActor Worker()
    {
        RiskerActor worker = Resident(true);
        // The nature list is replaced before the state is reset, so the restarted resident begins
        // with nature 1 as its only nature.
        Risker.GetRiskerVo(worker.Id).Natures = new List<int> { 1 };
        worker.IdeaStateType = IdeaStateType.Reset;
        return worker;
    }

    [Fact]
    public void StatsComeFromLevelAbilitiesEquipmentRankNatureAndBuffs()
    {
        // Started where the locale writes decimals with a comma, the settings read the same.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The culture is changed only around Boot and put back in finally, so a Boot that throws
        // still leaves later tests in the process with the original culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            TestGame.Boot();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        // The resident gets level 3, battle ability 4, equips 1 and 2, rank 2 and a +5 Happiness
        // buff; RefreshResidentPro then rebuilds actor.ProVo from all of these.
        RiskerActor actor = StillResident(true);
        RiskerVo vo = Risker.GetRiskerVo(actor.Id);
        vo.Level = 3;
        vo.BaseProVo.BattleAbility = 4;
        vo.Equips = new List<int> { 1, 2 };
        vo.Rank = 2;
        vo.Buffs.Add(new Buffs.BuffParser { Tag = "Energy", ProType = ActorProType.Happiness, Value = 5, Desc = "Buff_Rested" });
        ActorProUtils.RefreshResidentPro(actor);

        // Settings: Hp 100 + 10 a level + 2 a battle ability; Atk 10 + 2 + 1.
        Assert.Equal(100 + 20 + 8 + 20, actor.ProVo.HpMax);
        Assert.Equal(10 + 4 + 4 + 5 + 3, actor.ProVo.Atk);
        // Happiness is expected as base 60 plus floor(60 × the nature's Happiness rate) plus the
        // buff's 5; with a rate of 0.12 that would be 60 + 7 + 5 = 72, since 7.2 floors to 7.
        float rate = NatureConfigLO.Get(vo.Natures[0]).Pro[ActorProType.Happiness];
        Assert.Equal(60 + Mathf.FloorToInt(60 * rate) + 5, actor.ProVo.Happiness);
        // 1.5 × 1.04 = 1.56, compared to four decimal places through xUnit's precision overload so
        // that float rounding in the product does not fail it.
        Assert.Equal(1.5f * 1.04f, actor.ProVo.MoveSpeed, 4);
        Assert.Equal(200 + 100, EnemyActor.Create(new Vector2Int(12, 12), 3).Vo.ProVo.HpMax);
    }

    [Fact]
    public void TipsAndDescriptionsReadTheResident()
    {
        TestGame.Boot();
        RiskerActor worker = StillResident(true);
        RiskerActor homeless = StillResident(false);
        // The worker starts below the top rank, so its rank tip carries the next-rank label
        // followed by Corporal; at rank 3 the next test finds no such label.
        Assert.Contains("下一级:Corporal", ActorProUtils.GetRankTips(worker.Id));
        Risker.GetRiskerVo(worker.Id).Buffs.Add(new Buffs.BuffParser { Tag = "Energy", ProType = ActorProType.Happiness, Value = -5, Desc = "Buff_Tired" });
        // The tip joins the buff's Desc, a space, the property name and the signed value, giving
        // "Buff_Tired Happiness-5" for a Value of -5.
        Assert.Equal("Buff_Tired Happiness-5", ActorProUtils.GetHappinessTips(worker.Id));
        Build.AssignProduceWork(Workshop.Id, worker.Id);
        // Once assigned, the worker's state reads as the building's name.
        Assert.Equal("Workshop", ActorProUtils.GetWorkerStateDesc(worker));
        Assert.Equal("No home", ActorProUtils.GetWorkerStateDesc(homeless));
        Assert.Equal(worker.Name + "/" + homeless.Name, ActorProUtils.GetActorsName(new List<long> { worker.Id, homeless.Id }, "/"));
        // Durability 0.5 against 100 is expected to show as 1%, so the percentage is not truncated
        // to 0.
        ItemVoData item = new ItemVoData { Vo = new ItemVo { Id = 1, Amount = 1, Durability = 0.5f } };
        Assert.Contains("Durability:0.5/100(1%)", EquipUtils.GetEquipTooltip(item));
    }

    [Fact]
    public void TheTopRankHasNoNextAndNoBuffGivesNoTip()
    {
        TestGame.Boot();
        RiskerActor worker = StillResident(true);
        // With no buffs the happiness tip is null rather than an empty string, and a resident with
        // a home but no assignment reads "Unassigned".
        Assert.Null(ActorProUtils.GetHappinessTips(worker.Id));
        Assert.Equal("Unassigned", ActorProUtils.GetWorkerStateDesc(worker));
        Risker.GetRiskerVo(worker.Id).Rank = 3;
        Assert.DoesNotContain("下一级", ActorProUtils.GetRankTips(worker.Id));
    }

    [Fact]
    public void ListsConditionsAndActions()
    {
        TestGame.Boot();
        RiskerActor worker = StillResident(true);
        Assert.Equal(worker.Id, ActorProUtils.GetValidWorkerList()[0].Id);
        // A resident in an exploring team goes after those free of it, though it has a home.
        Risker.GetRiskerVo(worker.Id).BattleIndex = 1;
        // BattleIndex 1 puts the worker in a team, so it is expected third in the list, behind the
        // two other residents of the default map.
        Assert.Equal(worker.Id, ActorProUtils.GetValidBattleActorList()[2].Id);
        Assert.Equal("Exploring", ActorProUtils.GetToBattleResidentStateDesc(worker));

        IdeaParserConfigLO lo = IdeaParserConfigLO.Get(2);
        worker.Happiness = 40;
        // Config 2's Happiness condition holds at 40 with 0 as the fourth argument and fails with
        // 20, so that argument alone changes the outcome.
        Assert.True(ActorProUtils.CheckProCondition(worker, lo.ProType, lo, 0));
        Assert.False(ActorProUtils.CheckProCondition(worker, lo.ProType, lo, 20));
        // Fight with a gun turns Idle into GunIdle, and Walk heading LeftUp becomes UpWalk for a
        // vehicle; the next test shows that inputs with no match give Idle back.
        Assert.Equal(ActionType.GunIdle, ActorProUtils.GetRiskerAction(ActionStateType.Fight, ActionType.Idle, ItemMinorType.GunWeapon));
        Assert.Equal(ActionType.UpWalk, ActorProUtils.GetVehicleAction(ActionType.Walk, DirectionType.LeftUp));
        Assert.Equal("a", ActorProUtils.GetRandomFeeling(new List<string> { "a" }));
    }

    [Fact]
    public void ConditionsWithoutATypeOrExpressionHoldAndOtherActionsStayIdle()
    {
        TestGame.Boot();
        RiskerActor worker = StillResident(true);
        worker.Happiness = 40;
        // ActorProType.Null holds even with the 20 that failed config 2 above, and config 1 holds
        // with no expression to test.
        Assert.True(ActorProUtils.CheckProCondition(worker, ActorProType.Null, IdeaParserConfigLO.Get(2), 20));
        Assert.True(ActorProUtils.CheckProCondition(worker, ActorProType.Happiness, IdeaParserConfigLO.Get(1), 0));
        Assert.Equal(ActionType.Idle, ActorProUtils.GetRiskerAction(ActionStateType.Null, ActionType.Idle, ItemMinorType.BombWeapon));
        Assert.Equal(ActionType.Idle, ActorProUtils.GetVehicleAction(ActionType.Idle, DirectionType.Right));
        Assert.Null(ActorProUtils.GetRandomFeeling(new List<string>()));
    }

    [Fact]
    public void ABrokenOffResidentGivesUpItsJobAndAWaitYieldsToAForcedWork()
    {
        TestGame.Boot();
        RiskerActor worker = Worker();
        RiskerActor other = Resident(false);
        // After 0.2 s the diligent worker has chosen the move-to-job behaviour and holds the
        // Workshop's single job, so the other resident finds none.
        TestGame.Run(0.2f);
        Assert.Equal("MoveToJobBehaviour", worker.CurIdea.BehaviourName);
        Assert.False(Workshop.HasAnyValidJob(other.Id));

        worker.IdeaStateType = IdeaStateType.BattleActor;
        Assert.Null(worker.CurIdea);
        Assert.True(Workshop.HasAnyValidJob(other.Id));

        // With no task there is no job, so the resident waits; the task brings the job back and the
        // forced work idea takes the wait's place at once.
        worker.IdeaStateType = IdeaStateType.Reset;
        // Task 0 removes the job, so after 0.1 s the worker waits; SetJobTask(1) then switches it
        // to Work without any Run, so the task change itself drives the switch.
        Workshop.SetJobTask(0);
        TestGame.Run(0.1f);
        Assert.Equal("Wait", worker.CurIdea.Idea);
        Workshop.SetJobTask(1);
        Assert.Equal("Work", worker.CurIdea.Idea);
    }

    [Fact]
    public void WorkLiesInTheHomesAreaOrOnlyWhereTheResidentIsAssigned()
    {
        TestGame.Boot();
        RiskerActor worker = StillResident(true);
        // Make takes a build config id and a cell: (8,3) lies beside the home at (7,3), and (20,3)
        // lies far outside its area.
        BuildProxy near = TestGame.Make(4, 8, 3);
        BuildProxy far = TestGame.Make(4, 20, 3);
        Assert.True(worker.IsValidWorkRect(near));
        Assert.False(worker.IsValidWorkRect(far));
        // A homeless resident has no home area, so even the near building is out of reach for it.
        Assert.False(StillResident(false).IsValidWorkRect(near));

        // Once the worker is assigned, only the assigned building counts: the far one becomes
        // valid and the near one, though in the home's area, does not.
        Build.AssignProduceWork(far.Id, worker.Id);
        Assert.True(worker.IsValidWorkRect(far));
        Assert.False(worker.IsValidWorkRect(near));
    }

    [Fact]
    public void ANatureChangesAnIdeasConditionAndPriority()
    {
        TestGame.Boot();
        RiskerActor actor = StillResident(true);
        // The idea is taken from the pool with Impl and handed back with Recover at the end.
        IdeaParser idea = Singleton<PoolManager>.Instance.Impl<IdeaParser>();
        idea.Init(actor, IdeaParserConfigLO.Get(2));
        // At Happiness 25 config 2's need does not hold and priority is 10; nature 1's adjustment
        // makes the need hold and raises priority by 2 to 12.
        actor.Happiness = 25;
        Assert.False(idea.IsNeeds());
        Assert.Equal(10, idea.Priority);
        idea.UpdateNatureFix(NatureConfigLO.Get(1));
        Assert.True(idea.IsNeeds());
        Assert.Equal(12, idea.Priority);
        Singleton<PoolManager>.Instance.Recover(idea);
    }

    [Fact]
    public void ResidentsComeBackFromTheSaveFallenOnesToo()
    {
        TestGame.Boot();
        RiskerActor worker = StillResident(true);
        // Equip 3 is added and a second resident is set fallen before Restart, so the save holds
        // both changes.
        Risker.GetRiskerVo(worker.Id).Equips.Add(3);
        long id = worker.Id;
        string name = worker.Name;
        RiskerActor fallen = Resident(false);
        fallen.Health = 0;
        TestGame.Restart();
        // All three residents come back, the fallen one included, and name, home and an equipment
        // Def of 4 survive the reload.
        Assert.Equal(3, Risker.GetResidentList().Count);
        RiskerActor loaded = MapManager.Instance.GetUnit<RiskerActor>(id);
        Assert.Equal(name, loaded.Name);
        Assert.True(loaded.Home > 0);
        Assert.Equal(4, loaded.GetUsingEquipFixPro(ActorProType.Def));
        // A resident saved fallen is fallen again and needs aid.
        TestGame.Run(0.1f);
        // After a short run the reloaded fallen resident is back in FallDown and listed as needing
        // aid.
        Assert.Equal(IdeaStateType.FallDown, MapManager.Instance.GetUnit<RiskerActor>(fallen.Id).IdeaStateType);
        Assert.True(Model<JobModel, BaseModelEvent>.Instance.IsNeedAid(fallen.Id));
    }

    [Fact]
    public void AFallenResidentIsCarriedHomeAndGetsUp()
    {
        TestGame.Boot();
        // First checks that residents start in Idle and that Idle offers ideas 1, 2 and 4 in that
        // order.
        Assert.Equal(IdeaStateType.Idle, Singleton<IdeaManager>.Instance.GetDefaultIdeaState(UnitType.Risker));
        Assert.Equal(new List<int> { 1, 2, 4 }, Singleton<IdeaManager>.Instance.GetIdeaList(IdeaStateType.Idle).ConvertAll(e => e.id));
        // Task 0 takes the Workshop's job away, so no produce job is open there while the fall is
        // handled.
        Workshop.SetJobTask(0);
        TestGame.Run(0.1f);
        RiskerActor fallen = Resident(true);
        BuildProxy home = Build.GetBuild(fallen.Home);
        // The fallen resident starts away from its home's entry, so finding it there later shows
        // it was carried.
        Assert.False(home.IsPrepareEntry(fallen.Position));
        fallen.Health = 0;
        // The fall wakes the first free resident at once.
        Assert.Equal("Aid", Resident(false).CurIdea.Idea);
        // The fall is already marked as aided, with no time run.
        Assert.True(Job.IsAided(fallen.Id));
        // After 1 s the rescuer is carrying; 3 s more bring the fallen resident to its home entry,
        // where it is up again at HealthMaxValue, off the aid list and back in Idle.
        TestGame.Run(1);
        Assert.Equal("CarryHomeBehaviour", Resident(false).CurIdea.BehaviourName);
        TestGame.Run(3);
        Assert.True(home.IsPrepareEntry(fallen.Position));
        Assert.False(fallen.IsDead);
        Assert.False(Job.IsNeedAid(fallen.Id));
        Assert.Equal(ActorProLimitType.HealthMaxValue, fallen.Health);
        Assert.Equal(IdeaStateType.Idle, fallen.IdeaStateType);
    }

    [Fact]
    public void ARescueBrokenOffPutsTheResidentDownAndFreesTheJob()
    {
        TestGame.Boot();
        RiskerActor fallen = Resident(true);
        RiskerActor rescuer = Resident(false);
        // The third entry of the resident list, which on the default map is neither the fallen
        // resident nor the rescuer.
        RiskerActor other = MapManager.Instance.GetUnit<RiskerActor>(Risker.GetResidentList()[2]);
        fallen.Health = 0;
        TestGame.Run(1);
        Assert.Equal("CarryHomeBehaviour", rescuer.CurIdea.BehaviourName);

        // Breaking the rescue off and then moving the rescuer leaves the fallen resident where it
        // was, so it was put down there, and the aid job is open again.
        rescuer.IdeaStateType = IdeaStateType.BattleActor;
        Vector3 dropped = fallen.Position;
        rescuer.SetPosition(Vector3.zero);
        Assert.Equal(dropped, fallen.Position);
        Assert.True(Job.HasAidJob());
        // The other resident takes it when his wait ends.
        TestGame.Run(3);
        // After 3 s the third resident has taken the aid idea.
        Assert.Equal("Aid", other.CurIdea.Idea);
        Assert.True(Job.IsAided(fallen.Id));
    }

    [Fact]
    public void BubblesShowOneAtATimeHideAndCoolDown()
    {
        TestGame.Boot();
        RiskerActor actor = StillResident(false);
        // The chat and thinking pops are found by their clone names under the actor's transform.
        GameObject chat = actor.transform.Find("ActorChatPopGo(Clone)").gameObject;
        TextMeshPro text = chat.transform.Find("ActorChatPop/Text").GetComponent<TextMeshPro>();
        // Time runs 2.1 s before the first bubble, the same span used later for a bubble to hide.
        TestGame.Run(2.1f);

        // While "Hello" shows, "Other" is not shown; 2.1 s later the bubble is hidden, and a
        // second "Hello", still inside the 10 given with the first, shows nothing.
        actor.ChatPop("Hello", 10);
        actor.ChatPop("Other", 0);
        Assert.Equal("Hello", text.text);
        TestGame.Run(2.1f);
        Assert.False(chat.activeSelf);
        actor.ChatPop("Hello", 10);
        Assert.False(chat.activeSelf);

        GameObject think = actor.transform.Find("ActorThinkingPop(Clone)").gameObject;
        // The Happy feeling shows the sprite named Happy and is hidden 1.1 s later, just past the
        // 1 passed with it.
        actor.ThinkPop(ActorFeelingType.Happy, 1, 5);
        Assert.Equal("Happy", think.transform.Find("IconRoot/PopIcon").GetComponent<SpriteRenderer>().sprite.name);
        TestGame.Run(1.1f);
        Assert.False(think.activeSelf);
    }

    [Fact]
    public void TheNearestReachableLivingEnemyInSightIsFound()
    {
        TestGame.Boot();
        RiskerActor actor = StillResident(false);
        // Enemies are placed relative to the actor's cell; before any exist, none is found.
        Vector2Int cell = MapManager.Instance.GetIsoPosition(actor.Position);
        Assert.Null(ActorProUtils.GetValidViewRangeEnemy(actor));

        // The nearer enemy is walled in, so the farther one is the one found.
        EnemyActor walled = EnemyActor.Create(cell + new Vector2Int(0, 2), 1);
        // The enemies stand 2 cells up, 3 right and 12 right; Make with config 10 puts a wall on
        // each of the four cells around the nearest one.
        EnemyActor open = EnemyActor.Create(cell + new Vector2Int(3, 0), 1);
        EnemyActor far = EnemyActor.Create(cell + new Vector2Int(12, 0), 1);
        Vector2Int[] around = { new Vector2Int(1, 0), new Vector2Int(-1, 0), new Vector2Int(0, 1), new Vector2Int(0, -1) };
        foreach (Vector2Int step in around)
        {
            TestGame.Make(10, cell.x + step.x, cell.y + 2 + step.y);
        }
        TestGame.Run(0.1f);
        // Two enemies are counted in view, so the one 12 cells away is out of sight; of the two
        // seen, the nearer walled one is passed over for the open one.
        Assert.Equal(2, actor.ViewRangeHandler.GetEnemyCount(UnitType.All));
        Assert.Same(open, ActorProUtils.GetValidViewRangeEnemy(actor));

        // Taking the enemy's whole Hp kills it and removes it from the map at once; after a short
        // run no valid enemy remains, as the walled one is unreachable and the far one out of
        // sight.
        open.FixHp(-open.Vo.ProVo.Hp);
        Assert.True(open.IsDead);
        Assert.Null(MapManager.Instance.GetUnit(open.Id));
        TestGame.Run(0.1f);
        Assert.Null(ActorProUtils.GetValidViewRangeEnemy(actor));
        Assert.NotNull(far);
    }
}
