using UnityEngine;

/// <summary>
/// First run: the player types the name shown in rankings. Locked until a name is given.
/// </summary>
public class PopupSelectHeroName : PopupBase
{
	public GameObject btn_ok;
	public UIInput input_name;

	void Start ()
	{
		UIEventListener.Get (btn_ok).onClick = ClickOK;
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();
		// Locked so the back key cannot skip the name.
		isLock = true;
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
		UserData.Instance.Save ("SelectHeroName", true);

		// LobbyMenu_Main's ActionClose opens the intro next.
		isLock = false;
		ClosePopup ();
	}
}
