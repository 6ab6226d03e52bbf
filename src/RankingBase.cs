using UnityEngine;

/// <summary>
/// One ranking tab: the global leaderboard of leader_board as rank, name and score rows.
/// Open asks the server again while is_update is false (the menu clears it on every open);
/// otherwise it shows the rows it already has.
/// </summary>
public class RankingBase : MonoBehaviour
{
	public KiwiDefines.LEADER_BOARD leader_board;

	public PoolManager pool;
	public UIGrid grid;
	public UIScrollView sv;

	[HideInInspector]
	public bool is_update = false;

	const int max_count = 100;

	void Awake ()
	{
		// Registered on first activation, which comes before the menu's first Open call, so the
		// answer to the first request is heard.
		EventManager.AddListener( PlayFabBase.RESPONSE_EVENT.GetLeaderBoard, UpdateList );
	}

	public void Open ()
	{
		if ( !is_update )
		{
			is_update = true;
			PlayFabBase.Instance.RequestGetLeaderboard( leader_board.ToString(), 0, max_count );
			return;
		}

		UpdateList();
	}

	/// <summary>
	/// Every tab hears every leaderboard answer; each one draws its own board.
	/// </summary>
	void UpdateList ()
	{
		string name = leader_board.ToString();
		LeaderBoardEntryData data = PlayFabCenter.leaderboards.Find( a => a.kind == LeaderBoardEntryData.KIND.Global && a.StatisticName == name );

		pool.DeActiveAll();

		if ( data != null )
		{
			for ( int i = 0 ; i < data.list.Count ; i++ )
			{
				GameObject obj = pool.GetObject( true );
				obj.name = string.Format( "Rank_{0}", i );
				obj.GetComponent<RankingItem>().SetData( data.list[ i ] );
			}
		}

		grid.Reposition();
		sv.ResetPosition();
	}
}
