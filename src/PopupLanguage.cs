/*
 * Language settings popup. The five language buttons share one handler, which matches the clicked
 * object by reference, stores the choice in the global options and closes. The donate button opens
 * a mail draft whose subject and body are built from localized strings.
 */
using UnityEngine;

public class PopupLanguage : PopupBase
{
	public GameObject btn_close;
	public GameObject btn_English;
	public GameObject btn_Korean;
	public GameObject btn_Japanese;
	public GameObject btn_ChineseSimplified;
	public GameObject btn_ChineseTraditional;
	public GameObject btn_donate;

	void Start()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_English).onClick = ChangeLanguage;
		UIEventListener.Get (btn_Korean).onClick = ChangeLanguage;
		UIEventListener.Get (btn_Japanese).onClick = ChangeLanguage;
		UIEventListener.Get (btn_ChineseSimplified).onClick = ChangeLanguage;
		UIEventListener.Get (btn_ChineseTraditional).onClick = ChangeLanguage;
		UIEventListener.Get (btn_donate).onClick = ClickDonate;
	}

	void ClickClose(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	void ClickDonate (GameObject go)
	{
		// The subject is the game name in brackets followed by the donate text, e.g. "[Name]Text".
		string subject = string.Format ("[{0}]{1}", 
			          KiwiDefines.GetLocalization(KiwiDefines.CSV.Title_GameName), 
			          KiwiDefines.GetLocalization (KiwiDefines.CSV.Lobby_Translate_Donate));
		// The body has four lines: the first label, then "(label : )" twice with empty fields,
		// then the last label in parentheses.
		string body = string.Format ("{0}\n({1} : ) \n ({2} : ) \n ({3})",
			          KiwiDefines.GetLocalization (KiwiDefines.CSV.Lobby_Translate_Mail1),
			          KiwiDefines.GetLocalization (KiwiDefines.CSV.Lobby_Translate_Mail2),
			          KiwiDefines.GetLocalization (KiwiDefines.CSV.Lobby_Translate_Mail3),
			          KiwiDefines.GetLocalization (KiwiDefines.CSV.Lobby_Translate_Mail4));

		Kiwi_Common.Instance.SendMail (subject, body);
	}

	void ChangeLanguage(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		// A click from any other object leaves the selection unchanged, but the popup still
		// closes.
		if (go == btn_Korean)
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.Korean;
		else if (go == btn_English)
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.English;
		else if (go == btn_Japanese)
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.Japanese;
		else if (go == btn_ChineseSimplified)
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.ChineseSimplified;
		else if (go == btn_ChineseTraditional)
			GlobalOption.Instance.selectLanguage = GlobalOption.Language.ChineseTraditional;

		ClosePopup ();
	}
}
