// Stands in for Stan's Assets' GooglePlayManager (with GPAchievement, GPAchievementState and GooglePlayerTemplate):
// the achievements and player of UM_GameServiceManager, seen as Google Play reports them.
using System.Collections.Generic;

public enum GPAchievementState
{
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN,
}

public class GPAchievement
{
	string mId;
	GPAchievementState mState;

	public GPAchievement(string id, GPAchievementState state)
	{
		mId = id;
		mState = state;
	}

	public string Id { get { return mId; } }
	public GPAchievementState State { get { return mState; } }
}

public class GooglePlayerTemplate
{
	string mId;
	string mName;

	public GooglePlayerTemplate(string id, string name)
	{
		mId = id;
		mName = name;
	}

	public string playerId { get { return mId; } }
	public string name { get { return mName; } }
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	/// <summary>
	/// Every stored achievement: unlocked at 100 progress, revealed below.
	/// </summary>
	public List<GPAchievement> Achievements
	{
		get
		{
			List<GPAchievement> list = new List<GPAchievement>();
			foreach (KeyValuePair<string, float> pair in UM_GameServiceManager.Instance.LoadAchievements())
			{
				GPAchievementState state = pair.Value >= 100f ? GPAchievementState.STATE_UNLOCKED : GPAchievementState.STATE_REVEALED;
				list.Add(new GPAchievement(pair.Key, state));
			}
			return list;
		}
	}

	/// <summary>
	/// Null until UM_GameServiceManager has connected.
	/// </summary>
	public GooglePlayerTemplate player
	{
		get
		{
			UM_PlayerTemplate um = UM_GameServiceManager.Instance.Player;
			if (um == null)
				return null;
			return new GooglePlayerTemplate(um.PlayerId, um.Name);
		}
	}
}
