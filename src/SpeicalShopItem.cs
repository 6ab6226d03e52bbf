/// <summary>
/// The title data "SpecialShop": an offer the server may run, sold under a store SKU and paying
/// gems and gold.
/// </summary>
public class SpeicalShopItem
{
    public string sku = string.Empty;
    public int gem;
    public int gold;
}
