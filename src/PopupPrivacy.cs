using UnityEngine;

/// <summary>
/// Asks for consent before the ranking menu shows other players' names and scores.
/// </summary>
public class PopupPrivacy : PopupBase
{
	public GameObject btn_close;
	public GameObject btn_agree;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_agree).onClick = ClickAgree;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	void ClickAgree (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		UserData.Instance.is_privacy = true;
		UserData.Instance.Save ("Privacy", true);

		ClosePopup ();
		// Same path as the main menu's rank button once consent is given.
		EventManager.Broadcast (LobbyManager.EVENT.MENU_FADE_OPEN, LobbyManager.MENU_LIST.Menu_Ranking);
	}
}
