// Stands in for the PlayFab glue's leaderboard answer and PlayFab's PlayerLeaderboardEntry.
using System.Collections.Generic;

public class LeaderBoardEntryData
{
	public enum KIND
	{
		Global,
		Friend,
	}

	public KIND kind;
	public string StatisticName = string.Empty;
	public List<PlayerLeaderboardEntry> list = new List<PlayerLeaderboardEntry>();
}

public class PlayerLeaderboardEntry
{
	public string PlayFabId = string.Empty;
	public string DisplayName = string.Empty;
	public int StatValue;
	/// <summary>
	/// Rank from 0, as PlayFab gives it.
	/// </summary>
	public int Position;
}
