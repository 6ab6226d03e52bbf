using UnityEngine;

/// <summary>
/// Sound, quality and vibration switches, kept in prefs and the save; also the way to the
/// language popup.
/// </summary>
public class PopupOption : PopupBase
{
	public GameObject btn_close;
	public GameObject btn_bgm;
	public GameObject btn_sfx;
	public GameObject btn_quality;
	public GameObject btn_vibration;
	public GameObject btn_language;
	public UILabel lb_bgm;
	public UILabel lb_sfx;
	public UILabel lb_quality;
	public UILabel lb_vibration;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_bgm).onClick = ClickBGM;
		UIEventListener.Get (btn_sfx).onClick = ClickSFX;
		UIEventListener.Get (btn_quality).onClick = ClickQuality;
		UIEventListener.Get (btn_vibration).onClick = ClickVibration;
		UIEventListener.Get (btn_language).onClick = ClickLanguage;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();
		UpdateUI ();
	}

	void ClickBGM (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		KiwiDefines.isBGM = (KiwiDefines.isBGM == 1) ? 0 : 1;
		KiwiDefines.SetVolumeMusic (KiwiDefines.isBGM);

		// The lobby starts its music only when BGM is on at load, so turning it on starts it here.
		if (KiwiDefines.isBGM == 1)
			KiwiDefines.PlayMusic (LobbyConfig.music_name);

		UpdateUI ();
	}

	void ClickSFX (GameObject go)
	{
		KiwiDefines.isSFX = (KiwiDefines.isSFX == 1) ? 0 : 1;
		KiwiDefines.SetVolumeSFX (KiwiDefines.isSFX);
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		UpdateUI ();
	}

	void ClickQuality (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		UserData.Instance.is_high_quaility = !UserData.Instance.is_high_quaility;
		UserData.Instance.Save ("Option");
		UpdateUI ();
	}

	void ClickVibration (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		UserData.Instance.is_vibration = !UserData.Instance.is_vibration;
		UserData.Instance.Save ("Option");
		UpdateUI ();
	}

	void ClickLanguage (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		// Popup_Language overlaps this one; its donate button writes the translation mail.
		EventManager.Broadcast (LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_Language);
	}

	void UpdateUI ()
	{
		lb_bgm.text = OnOff (KiwiDefines.isBGM == 1);
		lb_sfx.text = OnOff (KiwiDefines.isSFX == 1);
		lb_quality.text = OnOff (UserData.Instance.is_high_quaility);
		lb_vibration.text = OnOff (UserData.Instance.is_vibration);
	}

	string OnOff (bool is_on)
	{
		return is_on ? "ON" : "OFF";
	}
}
