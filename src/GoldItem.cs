using UnityEngine;
using System;

/// <summary>
/// One gold shop row: the gem price and the gold it gives. The buy button hands the row back
/// through ActionBuy.
/// </summary>
public class GoldItem : MonoBehaviour
{
	public Action<ShopGoldTable> ActionBuy;

	public GameObject btn_buy;
	public UILabel lb_price;
	public UILabel lb_count;

	ShopGoldTable shop_table;

	void Start ()
	{
		UIEventListener.Get( btn_buy ).onClick = ClickBuy;
	}

	void ClickBuy( GameObject go )
	{
		KiwiDefines.PlaySFX( KiwiDefines.SFX_NAME.Button );

		if ( ActionBuy != null ) ActionBuy( shop_table );
	}

	public void SetData( ShopGoldTable table )
	{
		shop_table = table;

		lb_price.text = Defines.ReplacePrice( ( int ) table.Price );
		lb_count.text = string.Format( "{0}g", Defines.ReplacePrice( ( int ) table.ItemCount ) );
	}
}
