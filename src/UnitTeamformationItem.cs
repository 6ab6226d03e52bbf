/*
 * Shows one unit in a team formation list, with selected and new markers, and passes button clicks
 * to whoever set ActionSelect.
 */
using UnityEngine;

public class UnitTeamformationItem : MonoBehaviour
{
	public System.Action< UnitTeamformationItem > ActionSelect;


	public GameObject go_selected;
	public GameObject go_new;
	public GameObject btn_select;
	public UnitUI unit_ui;

	public UnitData unit;

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(btn_select).onClick = ClickUnit;
	}

	void ClickUnit( GameObject go)
	{
		// Clicks on an empty slot are ignored, so ActionSelect never gets an item without a unit.
		if( null == unit) return;

		if( null != ActionSelect)
		{
			ActionSelect( this);
		}
	}

	public void SetUnit( UnitData unit, bool is_select)
	{
		this.unit = unit;

		// A null unit is stored, but the markers keep their previous state.
		if( null == unit) return;

		unit_ui.SetUnit( unit, true, true, true, true);
		go_selected.SetActive( is_select);

		SetSlotEquipUI( false);

		go_new.SetActive( UserData.Instance.unique_no_new.Contains( ( int)unit.unique_no));
	}

	public void SetSlotEquipUI( bool is_equip)
	{
		unit_ui.SetSelectUI( is_equip);
	}
}
