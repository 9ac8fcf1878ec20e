using UnityEngine;

/// <summary>
/// A player level: the XP it starts at, its rank's localization key, badges and rewards.
/// </summary>
[System.Serializable]
public class UserLevelData
{
	[SerializeField] private int _xp;
	[SerializeField] private string _rank;
	[SerializeField] private Texture2D _smallBadge;
	[SerializeField] private Texture2D _bigBadge;
	[SerializeField] private int _goldReward;
	[SerializeField] private int _lotteryTicketsReward;

	public int Xp { get { return _xp; } }
	public string Rank { get { return _rank; } }
	public Texture2D SmallBadge { get { return _smallBadge; } }
	public Texture2D BigBadge { get { return _bigBadge; } }
	public int GoldReward { get { return _goldReward; } }
	public int LotteryTicketsReward { get { return _lotteryTicketsReward; } }
}
