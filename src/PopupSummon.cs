using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the heroes a summon gave, one UnitUI each; closing returns to whoever opened it through
/// ActionClose.
/// </summary>
public class PopupSummon : PopupBase
{
	public GameObject btn_close;
	public UnitUI[] units;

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
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Summon);
		// LobbyMenu_Summon raises isEffect before summoning; the result is on screen now, so the
		// back key works again.
		KiwiDefines.isEffect = false;
	}

	/// <summary>
	/// The list is the caller's and is reused by the next summon, so it is copied to the UI at once.
	/// Slots beyond the summoned heroes are hidden.
	/// </summary>
	public void SetSummonData (List<UnitData> units, Reward.KIND cost_kind, int count)
	{
		for (int i = 0; i < this.units.Length; i++)
		{
			this.units[i].gameObject.SetActive (i < units.Count);
			if (i < units.Count)
				this.units[i].SetUnit (UnitCenter.GetUnitStats (units[i]), true, true, true, true);
		}
	}
}
