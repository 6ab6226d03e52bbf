using System;
using UnityEngine;

/// <summary>
/// Claims the DailyBonusTable row of the next day (daily_get_day), once per 24 hours of
/// total_time; day 1 is free at once.
/// </summary>
public class PopupDailyBonus : PopupBase
{
	public GameObject btn_close;
	public GameObject btn_get;
	public UILabel lb_day;
	public UILabel lb_reward;
	public UILabel lb_remain_time;

	DailyBonusTable daily_table;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_get).onClick = ClickGet;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();
		UpdateUI ();
	}

	void Update ()
	{
		UpdateRemainTime ();
	}

	void UpdateUI ()
	{
		int day = (int)UserData.Instance.daily_get_day;
		daily_table = CSVData.DailyBonusList.Find (x => x.Index == day);

		// The main menu keeps its button until it reopens, so the popup can be opened with every
		// day already claimed.
		if (daily_table == null)
		{
			lb_day.text = "-";
			lb_reward.text = "-";
		}
		else
		{
			lb_day.text = string.Format ("DAY {0}", day);
			lb_reward.text = string.Format ("{0} x{1}", daily_table.GetRewardKind (), Defines.ReplacePrice ((int)daily_table.Count));
		}

		UpdateRemainTime ();
	}

	/// <summary>
	/// The claim button shows only while LobbyConfig allows it; otherwise the label counts down
	/// the rest of the 24 hours.
	/// </summary>
	void UpdateRemainTime ()
	{
		bool is_active = LobbyConfig.IsActiveDailyBonus ();
		btn_get.SetActive (is_active);

		if (is_active || daily_table == null)
		{
			lb_remain_time.text = string.Empty;
			return;
		}

		double time = 86400 - (UserData.Instance.total_time - UserData.Instance.daily_get_time);
		TimeSpan s = Defines.GetRemainTime ((float)time);
		lb_remain_time.text = string.Format (Defines.TimeFormat[1], (int)s.TotalHours, s.Minutes, s.Seconds);
	}

	void ClickGet (GameObject go)
	{
		if (LobbyConfig.IsActiveDailyBonus () == false)
			return;

		Reward reward = new Reward (daily_table.GetRewardKind (), (int)daily_table.Count);
		UserData.Instance.AddReward (reward);

		// The next claim waits 24 hours of total_time from now.
		UserData.Instance.daily_get_day += 1;
		UserData.Instance.daily_get_time = UserData.Instance.total_time;
		UserData.Instance.Save ("DailyBonus", true);

		ClosePopup ();
		EventManager.Broadcast (LobbyManager.EVENT.REWARD, reward);
	}
}
