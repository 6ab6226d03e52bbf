using System;
using UnityEngine;

/// <summary>
/// Spends gems to make the hero bag or the equipment bag bigger. The menu that opens it sets the
/// static kind first.
/// </summary>
public class PopupUpgradeBag : PopupBase
{
	public enum KIND
	{
		HERO,
		EQUIPMENT,
	}

	public static KIND kind = KIND.HERO;

	public Action ActionExtend;
	public GameObject btn_close;
	public GameObject btn_upgrade;
	public UILabel lb_count;
	public UILabel lb_cost;

	const int add_count = 5;
	const int cost_gem = 30;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_upgrade).onClick = ClickUpgrade;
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

	void ClickUpgrade (GameObject go)
	{
		// Equal gems are enough, as in the gold shop.
		if (UserData.Instance.gem < cost_gem)
		{
			KiwiDefines.Popup (NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_WantGem).YesFunction = OpenGemStore;
			return;
		}

		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.BlessUP);
		UserData.Instance.gem -= cost_gem;
		if (kind == KIND.HERO)
			UserData.Instance.unit_bag += add_count;
		else
			UserData.Instance.equipment_bag += add_count;

		UserData.Instance.Save ("UpgradeBag", true);
		EventManager.Broadcast (GemUI.EVENT.UPDATE);

		if (ActionExtend != null)
			ActionExtend.Invoke ();

		// The popup stays open so the bag can be raised again.
		UpdateUI ();
	}

	void UpdateUI ()
	{
		int bag = (kind == KIND.HERO) ? UserData.Instance.unit_bag : UserData.Instance.equipment_bag;
		// For example "30 > 35".
		lb_count.text = string.Format ("{0} > {1}", bag, bag + add_count);
		lb_cost.text = Defines.ReplacePrice (cost_gem);
	}

	void OpenGemStore (object obj)
	{
		EventManager.Broadcast (LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_GemShop);
	}
}
