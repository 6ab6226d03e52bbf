using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the missions of UserData.mission_list and pays a finished one. When the list is empty or
/// mssion_remain_time has run out, it starts over from the MissionTable rows.
/// </summary>
public class PopupMission : PopupBase
{
	public GameObject btn_close;
	public PoolManager pool;
	public UIGrid grid;
	public UIScrollView sv;
	public UILabel lb_remain_time;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();

		// Same rule as MissionData.ReportMission: an empty list or a run-out time starts over.
		if (UserData.Instance.mission_list.Count == 0 || UserData.Instance.mssion_remain_time <= 0)
		{
			MissionData.RenewMission ();
			UserData.Instance.Save ("RenewMission", true);
		}

		SetItem ();
		sv.ResetPosition ();
	}

	void Update ()
	{
		System.TimeSpan s = Defines.GetRemainTime (UserData.Instance.mssion_remain_time);
		lb_remain_time.text = string.Format (Defines.TimeFormat[1], (int)s.TotalHours, s.Minutes, s.Seconds);
	}

	void SetItem ()
	{
		pool.DeActiveAll ();

		List<Mission> list = UserData.Instance.mission_list;
		for (int i = 0; i < list.Count; i++)
		{
			Mission mission = list[i];
			MissionTable table = CSVData.MissionList.Find (x => x.Index == mission.index);

			GameObject obj = pool.GetObject (true);
			obj.name = string.Format ("Mission_{0}", i);
			MissionItem item = obj.GetComponent<MissionItem> ();
			item.SetMission (mission, table);
			item.ActionGet = GetReward;
		}

		grid.Reposition ();
	}

	void GetReward (MissionItem item)
	{
		Mission mission = item.mission;
		if (mission.count < mission.value || mission.is_reward)
			return;

		Reward reward = new Reward (item.mission_table.GetRewardKind (), (int)item.mission_table.Reward_Count);
		UserData.Instance.AddReward (reward);

		mission.is_reward = true;
		UserData.Instance.Save ("MissionReward", true);

		SetItem ();
		EventManager.Broadcast (LobbyManager.EVENT.REWARD, reward);
	}
}
