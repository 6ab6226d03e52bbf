using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raid result: the damage dealt this fight comes off the stored boss hp. A kill pays the boss's
/// gold and an equipment of a grade between its reward grades (shown in Popup_PickEquipments),
/// moves on to the next boss at full hp and counts the world-boss achievements. Both raid scores
/// are uploaded and the game saved; closing goes back to the lobby (RaidManager's close handler).
/// </summary>
public class PopupRaidResult : PopupBase
{
	public GameObject btn_close;

	public UILabel lb_boss_level;
	public UILabel lb_damage;
	public UISlider slider_hp;
	public UILabel lb_hp;

	public GameObject go_kill;
	public UILabel lb_reward_gold;

	EquipData reward_equip = null;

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

		// boss_damage includes the overkill of the last hit, so a kill always brings raid_hp to 0
		// or below.
		int damage = (int)RaidConfig.boss_damage;
		UnitData boss_data = RaidConfig.GetBoss ();
		RaidTable raid_table = CSVData.RaidList.Find (a => a.Index == UserData.Instance.raid_index);

		UserData.Instance.raid_hp = (long)UserData.Instance.raid_hp - damage;
		if (UserData.Instance.raid_hp < 0)
			UserData.Instance.raid_hp = 0;

		bool is_kill = UserData.Instance.raid_hp <= 0;

		lb_boss_level.text = string.Format ("BOSS L. {0}", (int)raid_table.Index);
		lb_damage.text = Defines.ReplacePrice (damage);
		slider_hp.value = (long)UserData.Instance.raid_hp / (float)(long)boss_data.hp;
		lb_hp.text = string.Format ("{0} / {1}", Defines.ReplacePrice ((long)UserData.Instance.raid_hp), Defines.ReplacePrice ((long)boss_data.hp));

		go_kill.SetActive (is_kill);
		lb_reward_gold.text = string.Empty;
		reward_equip = null;

		if (is_kill)
			OnKill (raid_table);

		UserData.Instance.UploadScore (KiwiDefines.LEADER_BOARD.TopBoss.ToString (), (int)UserData.Instance.raid_index);
		UserData.Instance.UploadScore (KiwiDefines.LEADER_BOARD.TopBossDamage.ToString (), damage);

		UserData.Instance.Save ("RaidResult", true);

		if (reward_equip != null)
		{
			PopupPickEquipments popup = (PopupPickEquipments)RaidManager.Instance.GetPopup (RaidManager.POPUP_LIST.Popup_PickEquipments);
			popup.SetItem (reward_equip);

			StopAllCoroutines ();
			StartCoroutine (IE_ShowEquipment ());
		}
	}

	/// <summary>
	/// Opened a frame later, so the result is already in the manager's popup list and the back key
	/// closes the equipment popup first.
	/// </summary>
	IEnumerator IE_ShowEquipment ()
	{
		yield return null;

		EventManager.Broadcast (RaidManager.EVENT.POPUP_OPEN, RaidManager.POPUP_LIST.Popup_PickEquipments);
	}

	void OnKill (RaidTable raid_table)
	{
		UserData.Instance.gold += raid_table.Reward_Gold;
		lb_reward_gold.text = string.Format ("{0}G", Defines.ReplacePrice ((int)raid_table.Reward_Gold));

		// Grades are 1 (C) to 5 (SS); the int Range excludes its maximum, hence + 1.
		int grade = Random.Range ((int)raid_table.Reward_Grade_Min, (int)raid_table.Reward_Grade_Max + 1);
		reward_equip = MakeEquip (grade);

		// Bosses are fought in order, so beating boss L.n means n bosses have been killed.
		Kiwi_Platform.Instance.UpdateAchievements (Kiwi_Platform.ACHIEVEMENT_KIND.achievement_world_boss_kill_1);
		if (raid_table.Index >= 2)
			Kiwi_Platform.Instance.UpdateAchievements (Kiwi_Platform.ACHIEVEMENT_KIND.achievement_world_boss_kill_2);

		// The last boss of the table stays the current one, back at full hp.
		RaidTable next_table = CSVData.RaidList.Find (a => a.Index == raid_table.Index + 1);
		if (next_table != null)
			UserData.Instance.raid_index = next_table.Index;

		UserData.Instance.raid_hp = RaidConfig.GetBoss ().hp;
	}

	/// <summary>
	/// Picks a random equipment row of the grade (the table's Grade uses the raid grade numbers),
	/// adds it to the inventory and returns its stats; null when no row has that grade.
	/// </summary>
	EquipData MakeEquip (int grade)
	{
		List<EquipmentsTable> list = CSVData.EquipmentsList.FindAll (a => a.Grade == grade);
		if (list.Count == 0)
			return null;

		EquipmentsTable table = list[Random.Range (0, list.Count)];
		Equip equip = new Equip (table.Index, UserData.Instance.GetUniqueNo ());
		UserData.Instance.equip_inventory.Add (equip);

		return EquipCenter.GetStats (equip);
	}
}
