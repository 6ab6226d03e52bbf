// Stands in for the PlayFab glue's cache: the last answers of leaderboard, title data and title news
// requests, filled by PlayFabBase.
using System.Collections.Generic;

public class PlayFabCenter
{
	public static List<LeaderBoardEntryData> leaderboards = new List<LeaderBoardEntryData>();
	public static List<TitleNewsItem> titleNewsList = new List<TitleNewsItem>();
	public static Dictionary<string, string> titleDataList = new Dictionary<string, string>();

	/// <summary>
	/// Replaces the board of the same statistic and kind.
	/// </summary>
	public static void SetLeaderboard(LeaderBoardEntryData data)
	{
		leaderboards.RemoveAll(a => a.StatisticName == data.StatisticName && a.kind == data.kind);
		leaderboards.Add(data);
	}
}
