/*
 * Connects the player to the UM game service and tracks and unlocks achievements through it. Login
 * completes at once if already connected. Otherwise it subscribes both connect and disconnect
 * handlers and then calls Connect; whichever handler fires removes both, passes the outcome to the
 * one-shot ActionLogin callback and clears it. LoadAchievements subscribes a handler that runs
 * once, counts unlocked Google Play achievements and broadcasts when the load succeeds.
 * UpdateAchievements turns an ACHIEVEMENT_KIND into a service id through the table that Start
 * builds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class Kiwi_Platform : MonoBehaviour
{
	/// <summary>
	/// Maps each ACHIEVEMENT_KIND to the id string passed to the game service. It is filled by
	/// SetAchievementList from Start, so it is empty before Start runs.
	/// </summary>
	private Dictionary<ACHIEVEMENT_KIND, string> achievementDic = new Dictionary<ACHIEVEMENT_KIND, string>();

	/// <summary>
	/// One-shot login result: invoked with true on connect or false on disconnect, then set to
	/// null, so callers must assign it again before each Login.
	/// </summary>
	public Action<bool> ActionLogin;

	public enum EVENT
	{
		LoginComplete,
		LoadAchievementsComplete,
	}

	public enum ACHIEVEMENT_KIND
	{
		achievement_10_floor_arrival,
		achievement_100_floor_arrival,
		achievement_200_floor_arrival,
		achievement_300_floor_arrival,
		achievement_400_floor_arrival,
		achievement_500_floor_arrival,
		achievement_600_floor_arrival,
		achievement_700_floor_arrival,
		achievement_800_floor_arrival,
		achievement_900_floor_arrival,
		achievement_1000_floor_arrival,
		achievement_collect_secret_card_1,
		achievement_collect_secret_card_2,
		achievement_secret_cards_collect_complete,
		achievement_world_boss_kill_1,
		achievement_world_boss_kill_2,
		achievement_the_first_equipment,
		achievement_heroes_evolution,
		achievement_hero_summon_1,
		achievement_hero_summon_2,
	}

	/// <summary>
	/// Written by ActionAchievementsInfoLoaded and zeroed by Init; a failed load leaves the
	/// previous values in place.
	/// </summary>
	int _achievement_total = 0;
	int _achievement_complete = 0;
	public int achievement_total { get { return _achievement_total; } set { _achievement_total = value; } }
	public int achievement_complete { get { return _achievement_complete; } set { _achievement_complete = value; } }


	/// <summary>
	/// Awake assigns this without a check, so the component that awoke most recently becomes
	/// Instance.
	/// </summary>
	static Kiwi_Platform instance = null;
	public static Kiwi_Platform Instance { get { return instance; } }

	/// <summary>
	/// Reflects only the service connection state; IsPlatformLogin instead checks whether the
	/// native player object exists.
	/// </summary>
	public bool IsLogin { get { return SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED; } }


	// Use this for initialization
	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		Init();
	}

	void Init()
	{
		achievement_total = 0;
		achievement_complete = 0;
		SetAchievementList();
	}

	void ActionAchievementsInfoLoaded(UM_Result result)
	{
		// Unsubscribes first, so each LoadAchievements call yields one callback; LoadAchievements
		// subscribes again on every call.
		UM_GameServiceManager.ActionAchievementsInfoLoaded -= ActionAchievementsInfoLoaded;
		
		if (result.IsSucceeded == true)
		{
			achievement_complete = 0;
			// Example: 20 achievements with 3 in STATE_UNLOCKED give total 20 and complete 3.
			// GooglePlayManager's list is read whatever the running platform.
			achievement_total = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.Achievements.Count;
			
			for (int i = 0; i < SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.Achievements.Count; ++i)
			{
				if (SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.Achievements[i].State == GPAchievementState.STATE_UNLOCKED)
				{
					achievement_complete += 1;
				}
			}

			// Broadcast only on success, so listeners hear nothing when the load fails.
			EventManager.Broadcast (EVENT.LoadAchievementsComplete);
		}
	}

	public void Login()
	{
		// When already connected, the success path runs immediately and Connect is not called.
		if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			OnPlayerConnected();
		}
		else
		{
			// Both handlers are subscribed before Connect; the first one to fire removes both, so
			// only one outcome reaches ActionLogin.
			UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
			UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
		}
	}

	public void UpdateAchievements(ACHIEVEMENT_KIND kind)
	{
		// Throws KeyNotFoundException if called before Start has filled the dictionary.
		string achievement = achievementDic[kind];
		// The unlock is skipped once progress reaches 100, so repeated calls for an earned
		// achievement send nothing.
		if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress(achievement) < 100f)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(achievement);
		}
	}

	public void LoadAchievements()
	{
		UM_GameServiceManager.ActionAchievementsInfoLoaded += ActionAchievementsInfoLoaded;
		SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.LoadAchievementsInfo();
	}

	public void ShowAchievementsUI()
	{
		SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
	}

	public void ResetAchievements()
	{
		SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ResetAchievements();
	}
	
	void OnPlayerConnected() 
	{
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;

		if (ActionLogin != null)
			ActionLogin(true);

		ActionLogin = null;
		// LoginComplete is broadcast only on connect; a disconnect reaches only ActionLogin.
		EventManager.Broadcast(EVENT.LoginComplete);
	}
	
	void OnPlayerDisconnected() 
	{
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;

		if (ActionLogin != null)
			ActionLogin(false);

		ActionLogin = null;
	}

	void SetAchievementList()
	{
		// The enum members map in declaration order to ids a1 through a20.
		achievementDic.Clear();
		achievementDic[ACHIEVEMENT_KIND.achievement_10_floor_arrival] = "a1";
		achievementDic[ACHIEVEMENT_KIND.achievement_100_floor_arrival] = "a2";
		achievementDic[ACHIEVEMENT_KIND.achievement_200_floor_arrival] = "a3";
		achievementDic[ACHIEVEMENT_KIND.achievement_300_floor_arrival] = "a4";
		achievementDic[ACHIEVEMENT_KIND.achievement_400_floor_arrival] = "a5";
		achievementDic[ACHIEVEMENT_KIND.achievement_500_floor_arrival] = "a6";
		achievementDic[ACHIEVEMENT_KIND.achievement_600_floor_arrival] = "a7";
		achievementDic[ACHIEVEMENT_KIND.achievement_700_floor_arrival] = "a8";
		achievementDic[ACHIEVEMENT_KIND.achievement_800_floor_arrival] = "a9";
		achievementDic[ACHIEVEMENT_KIND.achievement_900_floor_arrival] = "a10";
		achievementDic[ACHIEVEMENT_KIND.achievement_1000_floor_arrival] = "a11";
		achievementDic[ACHIEVEMENT_KIND.achievement_collect_secret_card_1] = "a12";
		achievementDic[ACHIEVEMENT_KIND.achievement_collect_secret_card_2] = "a13";
		achievementDic[ACHIEVEMENT_KIND.achievement_secret_cards_collect_complete] = "a14";
		achievementDic[ACHIEVEMENT_KIND.achievement_world_boss_kill_1] = "a15";
		achievementDic[ACHIEVEMENT_KIND.achievement_world_boss_kill_2] = "a16";
		achievementDic[ACHIEVEMENT_KIND.achievement_the_first_equipment] = "a17";
		achievementDic[ACHIEVEMENT_KIND.achievement_heroes_evolution] = "a18";
		achievementDic[ACHIEVEMENT_KIND.achievement_hero_summon_1] = "a19";
		achievementDic[ACHIEVEMENT_KIND.achievement_hero_summon_2] = "a20";
	}

	public bool IsPlatformLogin()
	{
		switch (Application.platform)
		{
			// Android checks GooglePlayManager's player and iPhone checks GameCenterManager's; the
			// editor and every other platform return false.
			case RuntimePlatform.Android: return SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.player != null;
			case RuntimePlatform.IPhonePlayer: return GameCenterManager.Player != null;
		}

		return false;
	}
}
