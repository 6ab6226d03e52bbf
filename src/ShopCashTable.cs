using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of ShopCashTable.csv: a product sold for money under a store SKU. Store is the product
/// kind (gems for the shop, or a package); StoreType is the store platform that sells the SKU.
/// </summary>
public class ShopCashTable
{
    public enum ID_KIND
    {
        GEM_1,
        GEM_2,
        GEM_3,
        GEM_4,
        GEM_5,
        VIP
    }

    public enum Store_KIND
    {
        Shop,
        Package
    }

    public enum STORE_TYPE
    {
        Google,
        Apple
    }

    public string ID;
    public string Store;
    public string StoreType;
    public string SKU;
    public ObscuredInt ItemCount;
    public string Price;

    public ID_KIND GetID()
    {
        return (ID_KIND)Enum.Parse(typeof(ID_KIND), ID);
    }

    public Store_KIND GetStore()
    {
        return (Store_KIND)Enum.Parse(typeof(Store_KIND), Store);
    }

    public STORE_TYPE GetStoreType()
    {
        return (STORE_TYPE)Enum.Parse(typeof(STORE_TYPE), StoreType);
    }

    public string GetSKU()
    {
        return SKU;
    }
}
