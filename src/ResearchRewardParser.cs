/*
 * Grants and charges research points in the wallet, using the research buff rate in grants. Costs
 * are floor(amount*factor), with no buff or game-mode rate applied.
 */
using UnityEngine;

public class ResearchRewardParser : BaseRewardParser
{
    public override RewardTargetType TargetType => RewardTargetType.Player;

    public override int GetResultAmount(float factor = 1f)
    {
        // Uses the same formula as WriteIn, so it previews exactly what a grant adds.
        return UnityEngine.Mathf.CeilToInt(m_Amount * (factor + Model<PlayerBuffModel, PlayerBuffModelEventType>.Instance.GetProFixRate(PlayerBuffType.PlayerResearch))* FixFactor);
    }

    public override bool CheckEnoughCost(long id, float factor = 1f)
    {
        return Model<WalletModel, WalletModelEvent>.Instance.Research >= Mathf.FloorToInt(m_Amount * factor);
    }

    public override bool WriteIn(long id, float factor = 1f)
    {
        Model<WalletModel, WalletModelEvent>.Instance.Research += Mathf.CeilToInt(m_Amount * (factor + Model<PlayerBuffModel, PlayerBuffModelEventType>.Instance.GetProFixRate(PlayerBuffType.PlayerResearch))* FixFactor);
        return true;
    }

    public override bool CostIn(long id, float factor = 1f)
    {
        // The charge is not bounded by the balance, so check first with CheckEnoughCost.
        Model<WalletModel, WalletModelEvent>.Instance.Research -= Mathf.FloorToInt(m_Amount * factor);
        return true;
    }
}
