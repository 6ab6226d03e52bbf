using UnityEngine;

/// <summary>
/// Shows the VIP package and sends its purchase to the store. The reward is paid by LobbyManager
/// when the purchase result comes back, and it closes this popup then.
/// </summary>
public class PopupVIPPackage : PopupBase
{
	public GameObject btn_close;
	public GameObject btn_buy;
	public UILabel lb_gem;
	public UILabel lb_gold;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_buy).onClick = ClickBuy;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();

		PackageTable vip_table = CSVData.PackageList.Find (x => x.GetID () == PackageTable.ID_KIND.VIP);
		lb_gem.text = Defines.ReplacePrice ((int)vip_table.Gem);
		lb_gold.text = Defines.ReplacePrice ((int)vip_table.Gold);
	}

	void ClickBuy (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		ShopCashTable table = CSVData.ShopCashList.Find (x => x.GetID () == ShopCashTable.ID_KIND.VIP);
		EventManager.Broadcast (Kiwi_Common.EVENT.PurchaseItem, table.GetSKU ());
	}
}
