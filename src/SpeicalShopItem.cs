/// <summary>
/// The title data "SpecialShop": an offer the server may run, sold under a store SKU.
/// </summary>
public class SpeicalShopItem
{
}
