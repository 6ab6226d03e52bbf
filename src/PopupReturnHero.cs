using System;
using UnityEngine;

/// <summary>
/// Asks before a hero is released; the menu that opened it removes the hero.
/// </summary>
public class PopupReturnHero : PopupBase
{
	public Action ActionReturn;
	public GameObject btn_close;
	public GameObject btn_return;
	public UnitUI unit_ui;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_return).onClick = ClickReturn;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	void ClickReturn (GameObject go)
	{
		if (ActionReturn != null)
			ActionReturn.Invoke ();

		ClosePopup ();
	}

	public void SetUnit (UnitData unit)
	{
		unit_ui.SetUnit (unit, true, true, true, true);
	}
}
