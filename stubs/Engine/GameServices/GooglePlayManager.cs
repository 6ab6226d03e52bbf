// Stands in for Stan's Assets' GooglePlayManager (with GPAchievement, GPAchievementState and GooglePlayerTemplate):
// the achievements and player of UM_GameServiceManager, seen as Google Play reports them.
using System.Collections.Generic;

public enum GPAchievementState
{
	STATE_UNLOCKED,
	STATE_REVEALED,
}

public class GPAchievement
{
	GPAchievementState mState;

	public GPAchievement(GPAchievementState state)
	{
		mState = state;
	}

	public GPAchievementState State { get { return mState; } }
}

public class GooglePlayerTemplate
{
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	/// <summary>
	/// Every configured achievement: unlocked at 100 progress, revealed below.
	/// </summary>
	public List<GPAchievement> Achievements
	{
		get
		{
			List<GPAchievement> list = new List<GPAchievement>();
			foreach (string id in UM_GameServiceManager.AchievementIds)
				list.Add(new GPAchievement(UM_GameServiceManager.Instance.GetAchievementProgress(id) >= 100f ? GPAchievementState.STATE_UNLOCKED : GPAchievementState.STATE_REVEALED));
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
			if (UM_GameServiceManager.Instance.Player == null)
				return null;
			return new GooglePlayerTemplate();
		}
	}
}
