/*
 * Base for reward parsers that hold one reward entry's type, code and amount, copied in by Init,
 * and apply that reward to player state or take it from there. Subclasses supply the target type
 * and the grant, cost and balance-check arithmetic. This class gives the scaled Amount, the
 * display text and the pool reset.
 */
using UnityEngine;

public abstract class BaseRewardParser : IRewardParser, IPoolInstance {
	protected RewardType m_Type;
	protected int m_Code;
	protected int m_Amount;

	public abstract RewardTargetType TargetType { get; }
	public abstract int GetResultAmount(float factor = 1f);

	public abstract bool CheckEnoughCost(long id, float factor = 1f);

	public abstract bool WriteIn(long id, float factor = 1f);

	public abstract bool CostIn(long id, float factor = 1f);

	public virtual void Init(jsonDataLo.RewardLo lo) {
		m_Type = lo.Type;
		m_Code = lo.Code;
		m_Amount = lo.Amount;
	}

	public virtual RewardType Type {
		get { return m_Type; }
	}

	public virtual bool IsOverlay {
		get { return true; }
	}

	public virtual int BaseAmount {
		get => m_Amount;
		set => m_Amount = value;
	}

	public virtual int Amount {
		// Scaled by the game-mode rate from FixFactor and rounded up, so a raw 10 at rate 1.5
		// reads 15. The setter stores the raw value unscaled.
		get => Mathf.CeilToInt(m_Amount * FixFactor);
		set => m_Amount = value;
	}

	public virtual string Name {
		get => Rewards.RewardNameLO.Get(m_Type.ToString()).Name;
	}

	public string Desc(float factor = 1f, bool isSimpleValue = true) {
		// Only a factor above 1 appends a coloured bonus of floor(Amount*(factor-1)). For example,
		// Amount 100 at factor 1.5 appends (+50); a factor below 1 appends nothing.
		return factor.Equals(1f) ?
			Name + "+" + (isSimpleValue ? StringUtils.GetSimpleValue(Amount, false, false) : Amount.ToString()) :
			Name + "+" + (isSimpleValue ? StringUtils.GetSimpleValue(Amount, false, false) : Amount.ToString()) +
			(factor > 1f
				? ColorUtils.SetTextColor("(+" + (isSimpleValue
					    ? StringUtils.GetSimpleValue(Mathf.FloorToInt(Amount * (factor - 1)), false, false)
					    : Mathf.FloorToInt((Amount * (factor - 1))).ToString()) + ")",
					"#2CE800")
				: "");
	}

	public virtual bool WriteIn(Vector3 from, long id, float factor = 1f) {
		return WriteIn(id, factor);
	}


	protected float m_FixFactor = 1f; // 运营金币倍率

	public virtual float FixFactor {
		get { return Model<UserModel, UserModelEventType>.Instance.GetGameModeRewardRate(Type); }
	}

	public virtual void Impl() {
	}

	public virtual void Recover() {
		m_Type = RewardType.Null;
		m_Amount = 0;
	}
}
