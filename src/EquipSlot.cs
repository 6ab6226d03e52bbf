using UnityEngine;
using System;

/// <summary>
/// The slot of one equipment kind: shows the equipped item (or an empty mark) and reports clicks
/// through ActionClick.
/// </summary>
public class EquipSlot : MonoBehaviour
{
	public Action<EquipSlot> ActionClick;

	public EquipmentsTable.KIND slot_kind;

	public GameObject btn_slot;
	public GameObject go_empty;
	public GameObject go_select;
	public UILabel lb_kind;
	public EquipUI equip_ui;

	void Awake ()
	{
		// No slot is selected when the menu is built.
		SetSelectUI( false );
	}

	void Start ()
	{
		UIEventListener.Get( btn_slot ).onClick = ClickSlot;
	}

	void ClickSlot( GameObject go )
	{
		if ( ActionClick != null ) ActionClick( this );
	}

	public void SetSlotKind( EquipmentsTable.KIND kind )
	{
		slot_kind = kind;
		lb_kind.text = kind.ToString();
	}

	/// <summary>
	/// null shows the slot empty.
	/// </summary>
	public void SetSlotItem( EquipData data )
	{
		equip_ui.gameObject.SetActive( data != null );
		go_empty.SetActive( data == null );

		if ( data == null ) return;

		equip_ui.SetItem( data );
	}

	public void SetSelectUI( bool is_select )
	{
		go_select.SetActive( is_select );
	}
}
