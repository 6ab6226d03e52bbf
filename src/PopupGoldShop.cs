/*
 * Gold shop popup that trades gems for gold. Start builds one pooled item per gold table row.
 * BuyItem checks the gem balance and, if it is short, offers to jump to the gem shop. Otherwise it
 * swaps the currencies, saves and broadcasts a gold reward.
 */
using UnityEngine;

public class PopupGoldShop : PopupBase
{
	public GameObject btn_close;
	public PoolManager pool;

	public UIGrid grid;
	public UIScrollView sv_item;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		SetItem ();
	}
		
	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();
		sv_item.ResetPosition ();
	}

	void SetItem ()
	{
		for (int i=0; i<CSVData.ShopGoldList.Count; i++)
		{
			GameObject obj = pool.GetObject (true);
			obj.name = string.Format ("Gold_{0}", i);
			GoldItem item = obj.GetComponent<GoldItem> ();
			item.SetData (CSVData.ShopGoldList[i]);
			item.ActionBuy = BuyItem;
		}

		grid.Reposition ();
	}

	void BuyItem(ShopGoldTable table)
	{
		// A price equal to the balance is allowed: with 50 gems, a 50-gem pack succeeds and leaves
		// 0.
		if (UserData.Instance.gem < table.Price)
		{
			KiwiDefines.Popup (NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_WantGem).YesFunction = GoGemShop;
			return;
		}

		UserData.Instance.gem -= table.Price;
		UserData.Instance.gold += table.ItemCount;
		UserData.Instance.Save ("Buy Gold", true);

		Reward reward = new Reward ();
		// The reward event carries the gold amount cast to int.
		reward.reward_count = (int)table.ItemCount;
		reward.kind = Reward.KIND.GOLD;
		EventManager.Broadcast (LobbyManager.EVENT.REWARD, reward);
	}

	void GoGemShop(object obj)
	{
		ClosePopup ();
		EventManager.Broadcast (LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_GemShop);
	}
}
