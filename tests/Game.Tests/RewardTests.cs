/*
 * Checks RewardList on a booted game: lists taken from the pool, merged, described, paid from the
 * wallet and credited to the wallet or to a resident. Credits apply the player's buffs, read from
 * a PlayerBuffModel.json written into the save folder before boot, together with the game mode's
 * reward rate. Costs use only the factor they are given. The comments trace these rules through
 * the wallet values each test sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Reward lists of gold, gems, research and items on the started game.
/// </summary>
public class RewardTests
{
    private static WalletModel Wallet => Model<WalletModel, WalletModelEvent>.Instance;

    /// <summary>
    /// Takes a list from PoolManager and adds one reward for each pair, in order.
    /// </summary>
    private static RewardList NewList(params (RewardType type, int amount)[] rewards)
    {
        RewardList list = Singleton<PoolManager>.Instance.Impl<RewardList>();
        foreach (var reward in rewards)
        {
            list.AddReward(reward.type, reward.amount);
        }
        return list;
    }

    /// <summary>
    /// Starts a game whose save holds the player's buffs, e.g. {"PlayerGold": 0.2}.
    /// </summary>
    private static void BootWithBuffs(string buffs)
    {
        // A new folder on each call keeps one test's buffs from reaching another. The file is
        // written before Boot so the game reads it at start.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "PlayerBuffModel.json"), buffs);
        TestGame.Boot(dir);
    }

    [Fact]
    public void ListsMergePayAndCreditWithBuffAndGameModeRate()
    {
        BootWithBuffs("{\"PlayerGold\": 0.2, \"PlayerResearch\": 0.5}");
        // The rate dictionary is changed in place, so the finally block sets gold back to 1 even
        // when an assertion fails.
        Dictionary<RewardType, float> rates = GameModeLO.Get(1).RewardRate;
        rates[RewardType.Gold] = 1.5f;
        try
        {
            Wallet.Gold = 500;
            Wallet.Gem = 10;
            Wallet.Research = 40;

            RewardList list = NewList((RewardType.Gold, 100), (RewardType.Gem, 5), (RewardType.Research, 15));
            list.AddReward(NewList((RewardType.Gold, 50), (RewardType.Research, 10)));
            // The description shows gold as 150 times the rate of 1.5, giving 225, without the 0.2
            // buff. Research shows its plain 15 + 10 = 25.
            Assert.Equal("Gold+225 | Gem+5 | Research+25", list.GetDesc(" | "));

            Assert.True(list.CheckEnoughCost());
            // Paying takes the base amounts at factor 1, with neither rate nor buff: 500 - 150 =
            // 350, 10 - 5 = 5 and 40 - 25 = 15.
            list.CostIn(null, 1f, false);
            Assert.Equal((350, 5, 15), (Wallet.Gold, Wallet.Gem, Wallet.Research));

            // Gold ceil(150*(1+0.2)*1.5) = 270 pops over the place; research ceil(25*1.5) = 38.
            list.WriteIn(new Vector3(1f, 2f, 0f));
            // Gem has no buff or rate here and credits a plain 5, bringing it back to 10.
            Assert.Equal((620, 10, 53), (Wallet.Gold, Wallet.Gem, Wallet.Research));
            GameObject pop = StandIn.Find("RewardPop_Gold");
            Assert.Equal("+270", pop.GetComponent<TMPro.TextMeshPro>().text);
            // The pop appears 0.3 above the credited point and is gone after two seconds.
            Assert.Equal(new Vector3(1f, 2.3f, 0f), pop.transform.position);
            TestGame.Run(2f);
            Assert.True(StandIn.Find("RewardPop_Gold") == null);

            // The credited list went back to the pool with its parsers.
            IRewardParser reused = Model<RewardModel, BaseModelEvent>.Instance.GetParser(RewardType.Gold);
            Assert.Equal(RewardType.Null, reused.Type);

            RewardList tooMuch = NewList((RewardType.Gold, 100), (RewardType.Gem, 11));
            // Gold 620 covers 100, but gem 10 is short of 11, so the check fails and PopRewards
            // shows only the gem entry.
            Assert.False(tooMuch.CheckEnoughCost());
            tooMuch.PopRewards();
            Assert.Equal("Gem+11", StandIn.Find("PopMsg/Text").GetComponent<UnityEngine.UI.Text>().text);
        }
        finally
        {
            rates[RewardType.Gold] = 1f;
        }
    }

    [Fact]
    public void CreditsRoundUpAndCostsRoundDown()
    {
        BootWithBuffs("{\"PlayerGem\": 0.25}");
        Wallet.Gem = 10;
        Wallet.Research = 0;

        // The buff adds to the factor: ceil(5*(0.5+0.25)) = 4.
        NewList((RewardType.Gem, 5)).WriteInFactor(0.5f);
        Assert.Equal(14, Wallet.Gem);

        // 5 at 0.5 costs floor(2.5) = 2, buffs ignored.
        RewardList cost = NewList((RewardType.Gem, 5), (RewardType.Research, 1));
        // Research 1 at factor 0.5 floors to 0, so the check passes with research 0. At factor 1
        // it needs 1 and fails.
        Assert.True(cost.CheckEnoughCost(0.5f));
        Assert.False(cost.CheckEnoughCost(1f));
        cost.CostIn(null, 0.5f);
        Assert.Equal(12, Wallet.Gem);

        RewardList shown = NewList((RewardType.Gold, 15));
        // GetAmount also floors: 15 at 0.5 gives 7. A type the list lacks gives 0.
        Assert.Equal(7, shown.GetAmount(RewardType.Gold, 0.5f));
        Assert.Equal(0, shown.GetAmount(RewardType.Gem));
        // At 1.25 the gain over the base shows as a green (+3) after Gold+15. At 0.5 no part is
        // shown. Large amounts shorten to one decimal with a K.
        Assert.Equal("Gold+15<color=#2CE800>(+3)</color>", shown.GetDesc(1.25f, ""));
        Assert.Equal("Gold+15", shown.GetDesc(0.5f, ""));
        Assert.Equal("Gold+12.3K", NewList((RewardType.Gold, 12345)).GetDesc(1f, ""));
    }

    [Fact]
    public void OnlyOverlayParsersOfAListAreMergedIntoTheFirstOfTheirType()
    {
        TestGame.Boot();
        RewardList list = Singleton<PoolManager>.Instance.Impl<RewardList>();
        list.AddRewards(new List<jsonDataLo.RewardLo>
        {
            new jsonDataLo.RewardLo { Type = RewardType.Gold, Amount = 10 },
            new jsonDataLo.RewardLo { Type = RewardType.Gold, Amount = 20 },
        });
        // The two gold entries added through AddRewards stay as two separate parsers.
        Assert.Equal(2, list.GetParser(RewardType.Gold).Count);
        Assert.Null(list.GetParser(RewardType.Gem));

        RewardList other = NewList((RewardType.Gold, 5), (RewardType.Gem, 3));
        IRewardParser otherGem = other.GetSimpleParser(RewardType.Gem);
        // Merging another list adds its gold 5 into the first gold parser, making 15, and leaves
        // the second at 20. The other list's gem parser is taken over as the same object.
        list.AddReward(other);
        Assert.Equal(15, list.GetSimpleParser(RewardType.Gold).BaseAmount);
        Assert.Equal(20, list.GetParser(RewardType.Gold)[1].BaseAmount);
        Assert.Same(otherGem, list.GetSimpleParser(RewardType.Gem));
    }

    [Fact]
    public void AnItemIsWornByTheResidentInPlaceOfItsSlotAndTakenAsACost()
    {
        TestGame.Boot();
        long id = Model<RiskerModel, RiskerModelEvent>.Instance.GetResidentList()[0];
        RiskerVo vo = Model<RiskerModel, RiskerModelEvent>.Instance.GetRiskerVo(id);
        // The first resident starts with only item 3 equipped.
        vo.Equips.Clear();
        vo.Equips.Add(3);

        RewardList list = Singleton<PoolManager>.Instance.Impl<RewardList>();
        list.AddItemReward(Items.ItemConfigLO.Get(1), 1);
        list.AddItemReward(Items.ItemConfigLO.Get(4), 1);
        Assert.Equal("Sword+1,Musket+1", list.GetDesc(1f, ","));
        list.WriteIn(id);
        // After the credit to that resident, the equips read 3 and 4: the Musket joins the list
        // and the Sword, item 1, is not in it.
        Assert.Equal(new List<int> { 3, 4 }, vo.Equips);

        RewardList cost = Singleton<PoolManager>.Instance.Impl<RewardList>();
        cost.AddItemReward(Items.ItemConfigLO.Get(3), 1);
        // CheckEnoughCost is false for item 3, and CostIn given the resident's id removes it from
        // the equips, leaving only 4.
        Assert.False(cost.CheckEnoughCost());
        cost.CostIn(new List<long> { id });
        Assert.Equal(new List<int> { 4 }, vo.Equips);
    }
}
