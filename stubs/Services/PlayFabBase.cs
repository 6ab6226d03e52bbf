// Stands in for the PlayFab client glue (sign-in, user data, display name, statistics, leaderboards,
// server time, title data and news), answering from the local store PlayFabManager keeps after a short network delay.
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

	/// <summary>
	/// Answers arrive on a later frame, as over the network; a request made during a scene load is
	/// answered after it.
	/// </summary>
	const float latency = 0.1f;
	List<KeyValuePair<float, Action>> answers = new List<KeyValuePair<float, Action>>();

	void Awake()
	{
		Instance = this;
	}

	void Answer(Action answer)
	{
		answers.Add(new KeyValuePair<float, Action>(Time.unscaledTime + latency, answer));
	}

	void Update()
	{
		foreach (KeyValuePair<float, Action> answer in answers.ToArray())
		{
			if (answer.Key > Time.unscaledTime)
				continue;
			answers.Remove(answer);
			answer.Value();
		}
	}

	/// <summary>
	/// PlayFab's Google login rides on the Google Play sign-in, so the game service is signed in
	/// first (Kiwi_Platform.Login, as the local player) when it is not yet.
	/// </summary>
	public void Login()
	{
		if (!Kiwi_Platform.Instance.IsLogin)
			Kiwi_Platform.Instance.Login();
		PlayFabManager.GetLocalPlayer(PlayFabManager.Load());
		IsLogin = true;
		Answer(() => EventManager.Broadcast(RESPONSE_EVENT.Login));
		Answer(() => EventManager.Broadcast(RESPONSE_EVENT.GetAccountInfo));
	}

	public void RequestGetUserData(PlayFabUserData data)
	{
		string value;
		if (!PlayFabManager.GetLocalPlayer(PlayFabManager.Load()).Data.TryGetValue(data.key, out value))
			value = string.Empty;
		Answer(() => EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT_CUSTOM.LoadGame, value));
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
		Answer(() => EventManager.Broadcast(RESPONSE_EVENT.UpdateDisplayNameSuccess));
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
		Answer(() => EventManager.Broadcast(RESPONSE_EVENT.GetLeaderBoard));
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
		Answer(() => EventManager.Broadcast(RESPONSE_EVENT.GetLeaderBoardAround));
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
		Answer(() => EventManager.Broadcast(RESPONSE_EVENT.GetTime, DateTime.UtcNow));
	}

	/// <summary>
	/// Title data from title_data.json (see TitleDataPath), read on each request. A value written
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
		Answer(() => EventManager.Broadcast(RESPONSE_EVENT.GetTitleData));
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
		Answer(() => EventManager.Broadcast(RESPONSE_EVENT.GetTitleNews));
	}

	/// <summary>
	/// The server's title data: title_data.json in the save folder when there is one (a run's own
	/// title data, kept with the rest of the server's data), else the one in the build folder.
	/// </summary>
	static string TitleDataPath
	{
		get
		{
			string own = Path.Combine(PlayFabManager.SaveDir, TITLE_DATA_FILE);
			return File.Exists(own) ? own : Path.Combine(AppContext.BaseDirectory, TITLE_DATA_FILE);
		}
	}
}
