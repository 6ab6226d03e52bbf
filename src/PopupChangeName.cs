using UnityEngine;

/// <summary>
/// Changes the display name and sends it to the server.
/// </summary>
public class PopupChangeName : PopupBase
{
	public GameObject btn_close;
	public GameObject btn_ok;
	public UIInput input_name;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_ok).onClick = ClickOK;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();
		input_name.value = UserData.Instance.display_name;
	}

	void ClickOK (GameObject go)
	{
		string name = input_name.value.Trim ();
		if (string.IsNullOrEmpty (name))
		{
			NoticePopup.Instance.Open (NoticePopup.TYPE.Confirm, KiwiDefines.GetLocalization ("Lobby_Name_Empty"));
			return;
		}

		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		UserData.Instance.display_name = name;
		UserData.Instance.Save ("ChangeName", true);
		// The server answers with UpdateDisplayNameSuccess, which LobbyManager turns into
		// GetAccountInfo.
		PlayFabBase.Instance.RequestUpdateUserTitleDisplayName (name);

		ClosePopup ();
	}
}
