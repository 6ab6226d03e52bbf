// Stands in for the PlayFab server: a local store of players (user data, display names, statistics)
// kept as JSON in the save folder, and the game's custom response events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

public class PlayFabManager
{
	public enum RESPONSE_EVENT_CUSTOM
	{
		LoadGame,
	}

	/// <summary>
	/// One player as the server keeps it.
	/// </summary>
	public class Player
	{
		public string DisplayName;
		public Dictionary<string, string> Data = new Dictionary<string, string>();
		public Dictionary<string, int> Statistics = new Dictionary<string, int>();
	}

	/// <summary>
	/// The whole file: which player this device logs in as, and every player the server knows.
	/// </summary>
	public class Store
	{
		public string LocalPlayFabId;
		public Dictionary<string, Player> Players = new Dictionary<string, Player>();
	}

	public const string FILE_NAME = "playfab.json";

	static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	/// <summary>
	/// GAME_SAVE_DIR, or ./save, as PlayerPrefs uses.
	/// </summary>
	public static string SaveDir
	{
		get
		{
			string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
			if (string.IsNullOrEmpty(dir))
				dir = "save";
			return dir;
		}
	}

	public static string FilePath
	{
		get { return Path.Combine(SaveDir, FILE_NAME); }
	}

	/// <summary>
	/// Read fresh on every request, so players written into the file by others are seen.
	/// </summary>
	public static Store Load()
	{
		if (!File.Exists(FilePath))
			return new Store();
		return JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options);
	}

	public static void Save(Store store)
	{
		Directory.CreateDirectory(SaveDir);
		File.WriteAllText(FilePath, JsonSerializer.Serialize(store, options));
	}

	/// <summary>
	/// The local player's record; the first call makes the PlayFabId (16 hex digits, as PlayFab's)
	/// and saves it.
	/// </summary>
	public static Player GetLocalPlayer(Store store)
	{
		if (string.IsNullOrEmpty(store.LocalPlayFabId))
			store.LocalPlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
		Player player;
		if (!store.Players.TryGetValue(store.LocalPlayFabId, out player))
		{
			player = new Player();
			store.Players[store.LocalPlayFabId] = player;
			Save(store);
		}
		return player;
	}

	/// <summary>
	/// Every player holding the statistic, highest first (ties by id), Position from 0.
	/// </summary>
	public static List<PlayerLeaderboardEntry> GetRanking(Store store, string statisticName)
	{
		List<PlayerLeaderboardEntry> ranking = new List<PlayerLeaderboardEntry>();
		foreach (KeyValuePair<string, Player> pair in store.Players)
		{
			int value;
			if (!pair.Value.Statistics.TryGetValue(statisticName, out value))
				continue;
			ranking.Add(MakeEntry(pair.Key, pair.Value, value));
		}
		ranking.Sort((a, b) => a.StatValue != b.StatValue ? b.StatValue.CompareTo(a.StatValue) : string.CompareOrdinal(a.PlayFabId, b.PlayFabId));
		for (int i = 0; i < ranking.Count; i++)
		{
			ranking[i].Position = i;
		}
		return ranking;
	}

	public static PlayerLeaderboardEntry MakeEntry(string playFabId, Player player, int value)
	{
		PlayerLeaderboardEntry entry = new PlayerLeaderboardEntry();
		entry.PlayFabId = playFabId;
		entry.DisplayName = player.DisplayName ?? string.Empty;
		entry.StatValue = value;
		return entry;
	}
}
