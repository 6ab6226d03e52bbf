using UnityEngine;
using System;

/// <summary>
/// One row of the hero list. is_entry shows the in-team mark; clicking reports the row through
/// ActionClick.
/// </summary>
public class UnitInventoryItem : MonoBehaviour
{
	public Action<UnitInventoryItem> ActionClick;

	public GameObject btn_select;
	public GameObject go_select;
	public UnitUI unit_ui;

	public UnitData unit;

	void Start ()
	{
		UIEventListener.Get( btn_select ).onClick = ClickItem;
	}

	void ClickItem( GameObject go )
	{
		if ( null == unit ) return;

		if ( ActionClick != null ) ActionClick( this );
	}

	public void SetUnit( UnitData data, bool is_entry )
	{
		unit = data;

		unit_ui.SetUnit( data, true, true, true, is_entry );
	}

	public void SetSelectUI( bool is_select )
	{
		go_select.SetActive( is_select );
	}
}
