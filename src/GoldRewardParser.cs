/*
 * Grants and charges gold the same way the gem parser handles gems, using the gold buff rate. It
 * adds a positioned grant that also shows a pop effect.
 */
using UnityEngine;

public class GoldRewardParser : BaseRewardParser
{
    public override RewardTargetType TargetType => RewardTargetType.Player;

    public override int GetResultAmount(float factor = 1f)
    {
        // For example, amount 10, factor 1, buff 0.2 and FixFactor 1.5 give ceil(10*1.2*1.5) = 18.
        return UnityEngine.Mathf.CeilToInt(m_Amount *
                                           (factor + Model<PlayerBuffModel, PlayerBuffModelEventType>.Instance.GetProFixRate(PlayerBuffType.PlayerGold)) * FixFactor);
    }

    public override bool CheckEnoughCost(long id, float factor = 1f)
    {
        return Model<WalletModel, WalletModelEvent>.Instance.Gold >= Mathf.FloorToInt(m_Amount * factor);
    }

    public override bool WriteIn(long id, float factor = 1f)
    {
        Model<WalletModel, WalletModelEvent>.Instance.Gold += Mathf.CeilToInt(
            m_Amount * (factor + Model<PlayerBuffModel, PlayerBuffModelEventType>.Instance.GetProFixRate(PlayerBuffType.PlayerGold)) * FixFactor);
        return true;
    }

    public override bool WriteIn(Vector3 from, long id, float factor = 1f)
    {
        // The amount matches the plain grant and is computed once, so the wallet and the pop show
        // the same number.
        var amount = Mathf.CeilToInt(m_Amount *
                                     (factor + Model<PlayerBuffModel, PlayerBuffModelEventType>.Instance.GetProFixRate(PlayerBuffType.PlayerGold)) * FixFactor);
        Model<WalletModel, WalletModelEvent>.Instance.Gold += amount;
        var popArgs = ActorProUtils.GetRewardPopArgs(from.ToString(), Type, amount);
        // When the helper returns null, no pop plays but the gold is still added. The pop sits 0.3
        // units above the source point.
        if (popArgs != null) {
            Singleton<RewardPopManager>.Instance.PlayPop(popArgs,from + new Vector3(0f, 0.3f, 0f));
        }

        return true;
    }

    public override bool CostIn(long id, float factor = 1f)
    {
        Model<WalletModel, WalletModelEvent>.Instance.Gold -= Mathf.FloorToInt(m_Amount * factor);
        return true;
    }
}
