/*
 * Grants and charges gems in the wallet. Grants add the player gem buff rate to the factor, scale
 * by FixFactor and round up; costs use only floor(amount*factor).
 */
using UnityEngine;

public class GemRewardParser : BaseRewardParser {
	public override RewardTargetType TargetType => RewardTargetType.Player;

	public override int GetResultAmount(float factor = 1f)
	{
		return UnityEngine.Mathf.CeilToInt(m_Amount * (factor + Model<PlayerBuffModel, PlayerBuffModelEventType>.Instance.GetProFixRate(PlayerBuffType.PlayerGem)) * FixFactor);
	}

	public override bool CheckEnoughCost(long id, float factor = 1f)
	{
		return Model<WalletModel, WalletModelEvent>.Instance.Gem >= Mathf.FloorToInt(m_Amount * factor);
	}

	public override bool WriteIn(long id, float factor = 1f){
		Model<WalletModel, WalletModelEvent>.Instance.Gem += Mathf.CeilToInt(m_Amount * (factor + Model<PlayerBuffModel, PlayerBuffModelEventType>.Instance.GetProFixRate(PlayerBuffType.PlayerGem)) * FixFactor);
		return true;
	}

	public override bool CostIn(long id, float factor = 1f)
	{
		// Subtracts without a balance check, so callers use CheckEnoughCost as the guard first.
		Model<WalletModel, WalletModelEvent>.Instance.Gem -= Mathf.FloorToInt(m_Amount * factor);
		return true;
	}
}
