using UnityEngine;

/// <summary>
/// Shows one equipment item: its grade, kind and the four stats it adds.
/// </summary>
public class PopupEquipmentsInfo : PopupBase
{
	public GameObject btn_close;
	public UILabel lb_grade;
	public UILabel lb_kind;
	public UILabel lb_hp;
	public UILabel lb_atk;
	public UILabel lb_spd;
	public UILabel lb_def;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	/// <summary>
	/// Called by EquipItem.ShowDetail; works before or after the popup opens.
	/// </summary>
	public void SetItem (EquipData data)
	{
		lb_grade.text = data.grade_kind.ToString ();
		lb_kind.text = data.kind.ToString ();
		lb_hp.text = Defines.ReplacePrice ((long)data.hp);
		lb_atk.text = Defines.ReplacePrice ((long)data.attack);
		lb_spd.text = Defines.ReplacePrice ((long)data.speed);
		lb_def.text = Defines.ReplacePrice ((long)data.defence);
	}
}
