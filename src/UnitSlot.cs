using UnityEngine;
using System;

/// <summary>
/// One team slot: clicking it asks to put a hero in (ActionEquip), its remove button asks to
/// take the hero out (ActionRemove). slot_num is the slot's place in the team list.
/// </summary>
public class UnitSlot : MonoBehaviour
{
	public Action<UnitSlot> ActionEquip;
	public Action<UnitSlot> ActionRemove;

	public GameObject btn_equip;
	public GameObject btn_remove;
	public GameObject go_empty;
	public UnitUI unit_ui;

	public int slot_num;

	void Start ()
	{
		UIEventListener.Get( btn_equip ).onClick = ClickEquip;
		UIEventListener.Get( btn_remove ).onClick = ClickRemove;
	}

	void ClickEquip( GameObject go )
	{
		if ( ActionEquip != null ) ActionEquip( this );
	}

	void ClickRemove( GameObject go )
	{
		if ( ActionRemove != null ) ActionRemove( this );
	}

	public void SetSlotIndex( int index )
	{
		slot_num = index;
	}

	/// <summary>
	/// null empties the slot: the hero and the remove button hide and the empty mark shows.
	/// </summary>
	public void SetSlotUnit( UnitData data )
	{
		unit_ui.gameObject.SetActive( data != null );
		unit_ui.SetUnit( data, true, true, true, false );

		go_empty.SetActive( data == null );
		btn_remove.SetActive( data != null );
	}
}
