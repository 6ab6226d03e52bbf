using System;
using UnityEngine;

/// <summary>
/// Asks before ending the running raid window for gems; the boss goes back to full HP.
/// </summary>
public class PopupRaidReset : PopupBase
{
	public Action ActionReset;
	public GameObject btn_close;
	public GameObject btn_reset;
	public UILabel lb_cost;

	const int cost_gem = 10;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_reset).onClick = ClickReset;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();
		lb_cost.text = Defines.ReplacePrice (cost_gem);
	}

	void ClickReset (GameObject go)
	{
		// Equal gems are enough, as in the gold shop.
		if (UserData.Instance.gem < cost_gem)
		{
			KiwiDefines.Popup (NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_WantGem).YesFunction = OpenGemStore;
			return;
		}

		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.BlessUP);
		UserData.Instance.gem -= cost_gem;

		// The window ends and the boss of the current raid_index is back at full HP (the class
		// bonus included, as the fight and the panel count it).
		UserData.Instance.raid_remain_time = 0;
		UserData.Instance.raid_hp = RaidConfig.GetBoss ().hp;
		UserData.Instance.Save ("RaidReset", true);
		EventManager.Broadcast (GemUI.EVENT.UPDATE);

		if (ActionReset != null)
			ActionReset.Invoke ();

		ClosePopup ();
	}

	void OpenGemStore (object obj)
	{
		EventManager.Broadcast (LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_GemShop);
	}
}
