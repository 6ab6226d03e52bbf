using UnityEngine;
using System;

/// <summary>
/// One row of the equipment list: picture, grade, the four stats and the equipped mark. In
/// compare mode it also shows how it differs from the item equipped in its kind's slot.
/// </summary>
public class EquipItem : MonoBehaviour
{
	public Action<EquipItem> ActionClick;

	public GameObject btn_select;
	public GameObject go_equip;
	public EquipUI equip_ui;
	public UILabel lb_hp;
	public UILabel lb_attack;
	public UILabel lb_speed;
	public UILabel lb_defence;
	public UILabel lb_compare;

	public EquipData equip_data;

	void Start ()
	{
		UIEventListener.Get( btn_select ).onClick = ClickItem;
	}

	void ClickItem( GameObject go )
	{
		if ( ActionClick != null ) ActionClick( this );
	}

	public void SetItem( EquipData data )
	{
		equip_data = data;

		equip_ui.SetItem( data );

		lb_hp.text = string.Format( "HP {0}", Defines.ReplacePrice( ( long ) data.hp ) );
		lb_attack.text = string.Format( "ATK {0}", Defines.ReplacePrice( ( long ) data.attack ) );
		lb_speed.text = string.Format( "SPD {0}", Defines.ReplacePrice( ( long ) data.speed ) );
		lb_defence.text = string.Format( "DEF {0}", Defines.ReplacePrice( ( long ) data.defence ) );
	}

	/// <summary>
	/// The difference is taken against the item now in the slot of this item's kind (nothing
	/// equipped counts as zero), e.g. "HP +20 ATK -5 SPD 0 DEF 0".
	/// </summary>
	public void SetCompareUI( bool is_compare )
	{
		lb_compare.gameObject.SetActive( is_compare );

		if ( !is_compare ) return;

		EquipData slot = EquipCenter.GetSlot( equip_data.kind );

		long hp = ( long ) equip_data.hp;
		long attack = ( long ) equip_data.attack;
		long speed = ( long ) equip_data.speed;
		long defence = ( long ) equip_data.defence;

		if ( slot != null )
		{
			hp -= ( long ) slot.hp;
			attack -= ( long ) slot.attack;
			speed -= ( long ) slot.speed;
			defence -= ( long ) slot.defence;
		}

		lb_compare.text = string.Format( "HP {0:+#,##0;-#,##0;0} ATK {1:+#,##0;-#,##0;0} SPD {2:+#,##0;-#,##0;0} DEF {3:+#,##0;-#,##0;0}", hp, attack, speed, defence );
	}

	/// <summary>
	/// The menu marks the equipped items through this.
	/// </summary>
	public void SetSelectUI( bool is_select )
	{
		go_equip.SetActive( is_select );
	}

	public void ShowDetail()
	{
		EventManager.Broadcast( LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_EquipmentsInfo );

		PopupEquipmentsInfo popup = ( PopupEquipmentsInfo ) LobbyManager.Instance.GetPopup( LobbyManager.POPUP_LIST.Popup_EquipmentsInfo );
		popup.SetItem( equip_data );
	}
}
