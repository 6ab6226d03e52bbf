using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the heroes that can fill a team slot or be merged into an evolving hero; choosing one
/// answers ActionSelect with its unique_no and closes.
/// </summary>
public class PopupTeamFormation : PopupBase
{
	public enum KIND
	{
		TEAM_TOWER,
		TEAM_RAID,
		EVOLUTION,
	}

	public System.Action<int> ActionSelect;
	public GameObject btn_close;
	public GameObject go_empty;
	public PoolManager pool;
	public UIGrid grid;
	public UIScrollView sv;

	List<UnitData> list_data = new List<UnitData> ();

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
		sv.ResetPosition ();
	}

	/// <summary>
	/// EVOLUTION: the other heroes of the same star as unit (the merge material). Team kinds: the
	/// heroes not yet in that team; unit is the slot's current hero, which is in the team.
	/// </summary>
	public void SetKind (KIND kind, UnitData unit)
	{
		list_data.Clear ();

		for (int i = 0; i < UserData.Instance.unit_inventory.Count; i++)
		{
			UnitData data = UnitCenter.GetUnitStats (UnitCenter.GetInventoryFromIndex (i));
			int unique_no = (int)data.unique_no;

			switch (kind)
			{
			case KIND.EVOLUTION:
				if (unique_no != (int)unit.unique_no && (int)data.star == (int)unit.star)
					list_data.Add (data);
				break;
			case KIND.TEAM_TOWER:
				if (UserData.Instance.team_tower.Contains (unique_no) == false)
					list_data.Add (data);
				break;
			case KIND.TEAM_RAID:
				if (UserData.Instance.team_raid.Contains (unique_no) == false)
					list_data.Add (data);
				break;
			}
		}

		pool.DeActiveAll ();
		for (int i = 0; i < list_data.Count; i++)
		{
			GameObject obj = pool.GetObject (true);
			obj.name = string.Format ("Unit_{0}", i);
			UnitTeamformationItem item = obj.GetComponent<UnitTeamformationItem> ();
			item.SetUnit (list_data[i], false);
			// The equip look marks a hero already in a team (the other team, or any team for
			// merge material, which leaves its team when merged).
			item.SetSlotEquipUI (UnitCenter.IsTeam ((int)list_data[i].unique_no));
			item.ActionSelect = ClickItem;
		}

		go_empty.SetActive (list_data.Count == 0);
		grid.Reposition ();
	}

	void ClickItem (UnitTeamformationItem item)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		int unique_no = (int)item.unit.unique_no;

		ClosePopup ();
		if (ActionSelect != null)
			ActionSelect.Invoke (unique_no);
	}
}
