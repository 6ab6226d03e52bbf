/*
 * Gem shop popup that lists gem packages, starts in-app purchases and restores, and links to the
 * coupon and free-gold offer popups. Start builds the item list once, registers for the
 * inventory-loaded and localize events, and sets the platform-specific refund note. Each OpenPopup
 * requests an in-app store connection and updates the free-gold buttons from login state and
 * active offers. It also resets the scroll view and shows the coupon button per its global flag.
 * Purchases are sent as events carrying the table row's SKU.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class PopupGemShop : PopupBase
{
	public GameObject btn_close;
	public GameObject btn_restore;
	public GameObject btn_freegold_cpi;
	public GameObject btn_freegold_toc;
	public GameObject btn_coupon;
	public PoolManager pool;
	public UIGrid grid;
	public UIScrollView sv_item;
	public UILabel lb_refund;

	List<GemItem> gem_list = new List<GemItem>();

	void Start()
	{
		EventManager.AddListener<bool> (Kiwi_Common.EVENT.InAppInventoryLoaded, InAppInventoryLoaded);

		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_restore).onClick = ClickRestore;
		UIEventListener.Get (btn_freegold_cpi).onClick = ClickFreeGold_CPI;
		UIEventListener.Get (btn_freegold_toc).onClick = ClickFreeGold_TOC;
		UIEventListener.Get (btn_coupon).onClick = ClickCoupon;
		SetItem ();

		EventManager.AddListener (GlobalOption.Event.Localize, OnLocalize);
		OnLocalize ();
	}

	void ClickCoupon(GameObject go)
	{
		EventManager.Broadcast (LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_Coupon);
	}

	void OnLocalize()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			lb_refund.text = string.Format ("※ {0}", KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_ShopGem_Tip_iOS));
		}
		else
		{
			lb_refund.text = string.Format ("※ {0}", KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_ShopGem_Tip_Android));
		}
	}

	void ClickClose(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();
		if (Kiwi_Common.Instance.IsInAppConnected ())
			InAppInventoryLoaded (true);
		EventManager.Broadcast (Kiwi_Common.EVENT.InAppConnect);

		SetCPIButton();
		sv_item.ResetPosition ();
		btn_coupon.SetActive (KiwiDefines.isActiveCoupon);
	}
		
	void SetCPIButton()
	{
		RuntimePlatform runtime = Application.platform;
		// The Windows editor counts as Android here, so the Android-only buttons follow the same
		// login and offer checks in the editor.
		if (runtime == RuntimePlatform.WindowsEditor) runtime = RuntimePlatform.Android;
		// Each free-gold button is shown only on Android, with a logged-in account and at least
		// one active offer of its kind.
		btn_freegold_cpi.SetActive(runtime == RuntimePlatform.Android && PlayFabBase.Instance.IsLogin && Kiwi_CPI.Instance.GetActiveList(Kiwi_CPI.KIND.CPI).Count > 0);
		btn_freegold_toc.SetActive(runtime == RuntimePlatform.Android && PlayFabBase.Instance.IsLogin && Kiwi_CPI.Instance.GetActiveList(Kiwi_CPI.KIND.TOC).Count > 0);
	}

	void SetItem ()
	{
		gem_list.Clear ();

		for (int i=0; i<CSVData.ShopCashList.Count; i++)
		{
			// Only Google store rows are listed. The object name keeps the row's index in the full
			// table, so if row 1 is skipped, rows 0 and 2 become Gem_0 and Gem_2.
			if (CSVData.ShopCashList [i].GetStoreType() != ShopCashTable.STORE_TYPE.Google)
				continue;
			
			GameObject obj = pool.GetObject (true);
			obj.name = string.Format ("Gem_{0}", i);
			GemItem item = obj.GetComponent<GemItem> ();
			item.SetData (CSVData.ShopCashList [i]);
			item.ActionBuy = BuyItem;
			gem_list.Add (item);
		}

		grid.Reposition ();
	}

	void BuyItem(ShopCashTable table)
	{
		// On the CB server the result event is sent directly with the SKU, in place of the
		// purchase request event.
		if (PlayFabBase.Instance.server == PlayFabBase.SERVER.CB)
		{
			EventManager.Broadcast (Kiwi_Common.EVENT.PurchaseItemResult, table.GetSKU ());
		}
		else
		{
			EventManager.Broadcast (Kiwi_Common.EVENT.PurchaseItem, table.GetSKU ());
		}
	}

	void InAppInventoryLoaded(bool isSuccess)
	{
		if (PlayFabBase.Instance.server == PlayFabBase.SERVER.CB)
			return;
		
		if (!isSuccess)
			return;
		
		if (!Kiwi_Common.Instance.IsInAppConnected ())
			return;
	}

	void ClickRestore (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		// Restore needs a live store connection; without one, the click only broadcasts a connect
		// request.
		if (Kiwi_Common.Instance.IsInAppConnected ())
			EventManager.Broadcast (Kiwi_Common.EVENT.RestoreItem);
		else
			EventManager.Broadcast (Kiwi_Common.EVENT.InAppConnect);
	}

	void ClickFreeGold_CPI (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		// Both free-gold buttons open the same popup and pass the offer kind's name as its custom
		// argument.
		EventManager.Broadcast (LobbyManager.EVENT.POPUP_OPEN_CUSTOM, LobbyManager.POPUP_LIST.Popup_CPI, Kiwi_CPI.KIND.CPI.ToString());
	}

	void ClickFreeGold_TOC (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		EventManager.Broadcast (LobbyManager.EVENT.POPUP_OPEN_CUSTOM, LobbyManager.POPUP_LIST.Popup_CPI, Kiwi_CPI.KIND.TOC.ToString());
	}
}
