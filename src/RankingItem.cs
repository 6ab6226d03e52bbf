using UnityEngine;

/// <summary>
/// One leaderboard row: rank, player name and score.
/// </summary>
public class RankingItem : MonoBehaviour
{
	public UILabel lb_rank;
	public UILabel lb_name;
	public UILabel lb_score;

	/// <summary>
	/// Position counts from 0, so the first place shows as 1.
	/// </summary>
	public void SetData( PlayerLeaderboardEntry entry )
	{
		lb_rank.text = string.Format( "{0}", entry.Position + 1 );
		lb_name.text = entry.DisplayName;
		lb_score.text = Defines.ReplacePrice( entry.StatValue );
	}
}
