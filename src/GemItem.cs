using UnityEngine;
using System;

/// <summary>
/// One gem shop row: the store price and the gems it gives. The buy button hands the row back
/// through ActionBuy.
/// </summary>
public class GemItem : MonoBehaviour
{
	public Action<ShopCashTable> ActionBuy;

	public GameObject btn_buy;
	public UILabel lb_price;
	public UILabel lb_count;

	ShopCashTable shop_table;

	void Start ()
	{
		UIEventListener.Get( btn_buy ).onClick = ClickBuy;
	}

	void ClickBuy( GameObject go )
	{
		KiwiDefines.PlaySFX( KiwiDefines.SFX_NAME.Button );

		if ( ActionBuy != null ) ActionBuy( shop_table );
	}

	public void SetData( ShopCashTable table )
	{
		shop_table = table;

		lb_price.text = table.Price;
		lb_count.text = Defines.ReplacePrice( ( int ) table.ItemCount );
	}
}
