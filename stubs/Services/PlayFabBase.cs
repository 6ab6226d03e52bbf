// Stands in for the PlayFab client glue (sign-in, user data, display name, statistics, leaderboards,
// server time, title data and news), answering at once from the local store PlayFabManager keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class PlayFabBase : MonoBehaviour
{
	public enum SERVER
	{
		CB,
		GOOGLE,
	}

	public enum RESPONSE_EVENT
	{
		Login,
		GetAccountInfo,
		UpdateDisplayNameSuccess,
		GetLeaderBoard,
		GetLeaderBoardAround,
		GetTitleData,
		GetTitleNews,
		GetTime,
	}

	public const string TITLE_DATA_FILE = "title_data.json";
	/// <summary>
	/// The key of title_data.json holding the title news; it is not title data.
	/// </summary>
	public const string NEWS_KEY = "News";

	static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
	static JsonDocumentOptions documentOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

	public static PlayFabBase Instance { get; private set; }

	/// <summary>
	/// Always the Google server: CB skips payment in PopupGemShop.
	/// </summary>
	public SERVER server
	{
		get { return SERVER.GOOGLE; }
	}

	public bool IsLogin { get; private set; }

	public string PlayFabId
	{
		get
		{
			PlayFabManager.Store store = PlayFabManager.Load();
			PlayFabManager.GetLocalPlayer(store);
			return store.LocalPlayFabId;
		}
	}

	public string display_name
	{
		get { return PlayFabManager.GetLocalPlayer(PlayFabManager.Load()).DisplayName; }
	}

	void Awake()
	{
		Instance = this;
	}

	public void Login()
	{
		PlayFabManager.GetLocalPlayer(PlayFabManager.Load());
		IsLogin = true;
		EventManager.Broadcast(RESPONSE_EVENT.Login);
		EventManager.Broadcast(RESPONSE_EVENT.GetAccountInfo);
	}

	public void RequestGetUserData(PlayFabUserData data)
	{
		string value;
		if (!PlayFabManager.GetLocalPlayer(PlayFabManager.Load()).Data.TryGetValue(data.key, out value))
			value = string.Empty;
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT_CUSTOM.LoadGame, value);
	}

	public void RequestUpdateUserData(string key, string value)
	{
		PlayFabManager.Store store = PlayFabManager.Load();
		PlayFabManager.GetLocalPlayer(store).Data[key] = value;
		PlayFabManager.Save(store);
	}

	public void RequestUpdateUserTitleDisplayName(string displayName)
	{
		PlayFabManager.Store store = PlayFabManager.Load();
		PlayFabManager.GetLocalPlayer(store).DisplayName = displayName;
		PlayFabManager.Save(store);
		EventManager.Broadcast(RESPONSE_EVENT.UpdateDisplayNameSuccess);
	}

	/// <summary>
	/// Keeps the player's best (highest) score of stat.key.
	/// </summary>
	public void RequestUpdatePlayerStatistics(PlayFabPlayerStatistics stat)
	{
		PlayFabManager.Store store = PlayFabManager.Load();
		PlayFabManager.Player player = PlayFabManager.GetLocalPlayer(store);
		int best;
		if (player.Statistics.TryGetValue(stat.key, out best) && best >= stat.score)
			return;
		player.Statistics[stat.key] = stat.score;
		PlayFabManager.Save(store);
	}

	public void RequestGetLeaderboard(string statisticName, int startPosition, int maxResultsCount)
	{
		List<PlayerLeaderboardEntry> ranking = PlayFabManager.GetRanking(PlayFabManager.Load(), statisticName);
		int start = Math.Min(Math.Max(startPosition, 0), ranking.Count);
		int count = Math.Min(maxResultsCount, ranking.Count - start);

		SetLeaderboard(statisticName, LeaderBoardEntryData.KIND.Global, ranking.GetRange(start, count));
		EventManager.Broadcast(RESPONSE_EVENT.GetLeaderBoard);
	}

	/// <summary>
	/// Up to maxResultsCount entries with the local player in the middle; a player without a score
	/// stands last with 0, as PlayFab answers.
	/// </summary>
	public void RequestGetLeaderboardAroundPlayer(string statisticName, int maxResultsCount)
	{
		PlayFabManager.Store store = PlayFabManager.Load();
		PlayFabManager.Player player = PlayFabManager.GetLocalPlayer(store);
		List<PlayerLeaderboardEntry> ranking = PlayFabManager.GetRanking(store, statisticName);

		int index = ranking.FindIndex(a => a.PlayFabId == store.LocalPlayFabId);
		if (index < 0)
		{
			PlayerLeaderboardEntry entry = PlayFabManager.MakeEntry(store.LocalPlayFabId, player, 0);
			entry.Position = ranking.Count;
			ranking.Add(entry);
			index = ranking.Count - 1;
		}
		int start = Math.Max(0, Math.Min(index - (maxResultsCount - 1) / 2, ranking.Count - maxResultsCount));
		int count = Math.Min(maxResultsCount, ranking.Count - start);

		SetLeaderboard(statisticName, LeaderBoardEntryData.KIND.Friend, ranking.GetRange(start, count));
		EventManager.Broadcast(RESPONSE_EVENT.GetLeaderBoardAround);
	}

	void SetLeaderboard(string statisticName, LeaderBoardEntryData.KIND kind, List<PlayerLeaderboardEntry> list)
	{
		LeaderBoardEntryData data = new LeaderBoardEntryData();
		data.kind = kind;
		data.StatisticName = statisticName;
		data.list = list;
		PlayFabCenter.SetLeaderboard(data);
	}

	public void RequestGetTime()
	{
		EventManager.Broadcast(RESPONSE_EVENT.GetTime, DateTime.UtcNow);
	}

	/// <summary>
	/// Title data from title_data.json in the build folder, read on each request. A value written
	/// as a JSON string is given as that string, any other value as its JSON text.
	/// </summary>
	public void RequestGetTitleData()
	{
		Dictionary<string, string> list = new Dictionary<string, string>();
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(TitleDataPath), documentOptions))
		{
			foreach (JsonProperty property in doc.RootElement.EnumerateObject())
			{
				if (property.Name == NEWS_KEY)
					continue;
				list[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
			}
		}
		PlayFabCenter.titleDataList = list;
		EventManager.Broadcast(RESPONSE_EVENT.GetTitleData);
	}

	/// <summary>
	/// The newest count entries of title_data.json's "News", newest first.
	/// </summary>
	public void RequestGetTitleNews(int count)
	{
		List<TitleNewsItem> news = new List<TitleNewsItem>();
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(TitleDataPath), documentOptions))
		{
			JsonElement element;
			if (doc.RootElement.TryGetProperty(NEWS_KEY, out element))
				news = element.Deserialize<List<TitleNewsItem>>(options);
		}
		news.Sort((a, b) => b.Timestamp.CompareTo(a.Timestamp));
		if (news.Count > count)
			news.RemoveRange(count, news.Count - count);

		PlayFabCenter.titleNewsList = news;
		EventManager.Broadcast(RESPONSE_EVENT.GetTitleNews);
	}

	static string TitleDataPath
	{
		get { return Path.Combine(AppContext.BaseDirectory, TITLE_DATA_FILE); }
	}
}
