/*
 * Fills an EquipUI and one stats line from an EquipData; PopupRaidResult calls SetItem first and
 * opens this popup a frame later, so the data is set before it shows.
 */
using UnityEngine;

/// <summary>
/// Shows the equipment won from a raid boss.
/// </summary>
public class PopupPickEquipments : PopupBase
{
	public GameObject btn_close;

	public EquipUI equip_ui;
	public UILabel lb_stats;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	public void SetItem (EquipData data)
	{
		equip_ui.SetItem (data);

		// All four stats share one label, each formatted through ReplacePrice as a long, as
		// PopupEquipmentsInfo does.
		lb_stats.text = string.Format ("HP {0}    ATK {1}    SPD {2}    DEF {3}",
			Defines.ReplacePrice ((long)data.hp), Defines.ReplacePrice ((long)data.attack),
			Defines.ReplacePrice ((long)data.speed), Defines.ReplacePrice ((long)data.defence));
	}
}
