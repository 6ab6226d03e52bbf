using UnityEngine;

/// <summary>
/// Redeems a typed coupon code from ServerData.coupon for its gems, once per code.
/// </summary>
public class PopupCoupon : PopupBase
{
	public GameObject btn_close;
	public GameObject btn_ok;
	public UIInput input_code;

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
		input_code.value = string.Empty;
	}

	void ClickOK (GameObject go)
	{
		string code = input_code.value.Trim ();

		if (UserData.Instance.coupon_list.Contains (code))
		{
			NoticePopup.Instance.Open (NoticePopup.TYPE.Confirm, KiwiDefines.GetLocalization ("Lobby_Coupon_Used"));
			return;
		}

		if (ServerData.coupon.ContainsKey (code) == false)
		{
			NoticePopup.Instance.Open (NoticePopup.TYPE.Confirm, KiwiDefines.GetLocalization ("Lobby_Coupon_Wrong"));
			return;
		}

		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		int gem = ServerData.coupon[code];
		UserData.Instance.gem += gem;
		UserData.Instance.coupon_list.Add (code);
		// Saved to the server too, so the used code is remembered on every device.
		UserData.Instance.Save ("Coupon", true);

		ClosePopup ();
		EventManager.Broadcast (LobbyManager.EVENT.REWARD, new Reward (Reward.KIND.GEM, gem));
	}
}
