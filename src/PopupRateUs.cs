using UnityEngine;

/// <summary>
/// Asks once for a store review; rating opens the market.
/// </summary>
public class PopupRateUs : PopupBase
{
	public GameObject btn_close;
	public GameObject btn_rate;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_rate).onClick = ClickRate;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	void ClickRate (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		Kiwi_Common.Instance.OpenMarket ();
		ClosePopup ();
	}
}
