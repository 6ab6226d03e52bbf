using System;
using UnityEngine;

/// <summary>
/// One row of the mission popup: what to do, progress, reward, and the claim button once done.
/// </summary>
public class MissionItem : MonoBehaviour
{
	public Action<MissionItem> ActionGet;

	public GameObject btn_get;
	public GameObject go_complete;
	public UILabel lb_title;
	public UILabel lb_count;
	public UILabel lb_reward;

	public Mission mission;
	public MissionTable mission_table;

	void Start ()
	{
		UIEventListener.Get (btn_get).onClick = ClickGet;
	}

	void ClickGet (GameObject go)
	{
		if (ActionGet != null)
			ActionGet (this);
	}

	public void SetMission (Mission mission, MissionTable table)
	{
		this.mission = mission;
		mission_table = table;

		// The localized text takes the goal as {0}, e.g. "Defeat {0} monsters".
		lb_title.text = string.Format (KiwiDefines.GetLocalization (string.Format ("Mission_{0}", table.GetKind ())), mission.value);
		lb_count.text = string.Format ("{0} / {1}", mission.count, mission.value);
		lb_reward.text = string.Format ("{0} x{1}", table.GetRewardKind (), Defines.ReplacePrice ((int)table.Reward_Count));

		// The claim button shows only for a finished mission not yet claimed.
		btn_get.SetActive (mission.count >= mission.value && !mission.is_reward);
		go_complete.SetActive (mission.is_reward);
	}
}
