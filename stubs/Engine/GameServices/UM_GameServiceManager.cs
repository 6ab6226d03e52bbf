// Stands in for Stan's Assets Ultimate Mobile's UM_GameServiceManager (with UM_ConnectionState, UM_Result and
// UM_PlayerTemplate): connects a local player at once, lists the achievements configured for the game (handed in
// by the start) and keeps their progress (0..100) in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UM_ConnectionState
{
	UNDEFINED,
	CONNECTED,
}

public class UM_Result
{
	bool mIsSucceeded;

	public UM_Result(bool isSucceeded)
	{
		mIsSucceeded = isSucceeded;
	}

	public bool IsSucceeded { get { return mIsSucceeded; } }
}

public class UM_PlayerTemplate
{
	string mName;

	public UM_PlayerTemplate(string name)
	{
		mName = name;
	}

	public string Name { get { return mName; } }
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	/// <summary>
	/// PlayerPrefs key of the achievement store: JSON of id -> progress.
	/// </summary>
	public const string ACHIEVEMENTS_KEY = "UM_Achievements";

	/// <summary>
	/// The achievement ids configured for the game on the service.
	/// </summary>
	public static string[] AchievementIds = new string[0];

	public static Action<UM_Result> ActionAchievementsInfoLoaded;
	public static Action OnPlayerConnected;
	public static Action OnPlayerDisconnected;

	UM_ConnectionState mState = UM_ConnectionState.UNDEFINED;
	UM_PlayerTemplate mPlayer;

	public UM_ConnectionState ConnectionSate { get { return mState; } }

	public UM_PlayerTemplate Player { get { return mPlayer; } }

	/// <summary>
	/// Connects as the local player and raises OnPlayerConnected; an existing connection is kept as it is.
	/// </summary>
	public void Connect()
	{
		if (mState == UM_ConnectionState.CONNECTED)
			return;
		mState = UM_ConnectionState.CONNECTED;
		mPlayer = new UM_PlayerTemplate("Player");
		if (OnPlayerConnected != null)
			OnPlayerConnected();
	}

	public float GetAchievementProgress(string id)
	{
		float progress;
		if (LoadAchievements().TryGetValue(id, out progress))
			return progress;
		return 0f;
	}

	public void UnlockAchievement(string id)
	{
		Dictionary<string, float> achievements = LoadAchievements();
		achievements[id] = 100f;
		SaveAchievements(achievements);
	}

	public void LoadAchievementsInfo()
	{
		if (ActionAchievementsInfoLoaded != null)
			ActionAchievementsInfoLoaded(new UM_Result(true));
	}

	/// <summary>
	/// There is no achievement screen: every configured achievement is printed, one "id: progress%" a line.
	/// </summary>
	public void ShowAchievementsUI()
	{
		Console.WriteLine("Achievements:");
		foreach (string id in AchievementIds)
			Console.WriteLine("{0}: {1}%", id, GetAchievementProgress(id));
	}

	public void ResetAchievements()
	{
		PlayerPrefs.DeleteKey(ACHIEVEMENTS_KEY);
	}

	/// <summary>
	/// The stored achievements, id -> progress (read from PlayerPrefs each time, so they follow the save).
	/// </summary>
	Dictionary<string, float> LoadAchievements()
	{
		string json = PlayerPrefs.GetString(ACHIEVEMENTS_KEY);
		if (string.IsNullOrEmpty(json))
			return new Dictionary<string, float>();
		return JsonSerializer.Deserialize<Dictionary<string, float>>(json);
	}

	void SaveAchievements(Dictionary<string, float> achievements)
	{
		PlayerPrefs.SetString(ACHIEVEMENTS_KEY, JsonSerializer.Serialize(achievements));
	}
}
