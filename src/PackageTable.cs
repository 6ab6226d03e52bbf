using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of PackageTable.csv: a package sold as the ShopCashTable product Shop_ID, offered while
/// UserData.total_time is between StartTime and EndTime, paying Gem and Gold.
/// </summary>
public class PackageTable
{
    public enum ID_KIND
    {
        VIP = 0
    }

    public string ID;
    public string Shop_ID;
    public ObscuredInt StartTime;
    public ObscuredInt EndTime;
    public ObscuredInt Gem;
    public ObscuredInt Gold;

    public ID_KIND GetID()
    {
        return (ID_KIND)Enum.Parse(typeof(ID_KIND), ID);
    }

    public ShopCashTable.ID_KIND GetShopID()
    {
        return (ShopCashTable.ID_KIND)Enum.Parse(typeof(ShopCashTable.ID_KIND), Shop_ID);
    }
}
