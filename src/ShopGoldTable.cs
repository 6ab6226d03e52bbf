using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of ShopGoldTable.csv: ItemCount gold for Price gems.
/// </summary>
public class ShopGoldTable
{
    public ObscuredInt Index;
    public ObscuredInt Price;
    public ObscuredInt ItemCount;
    public string Image;
}
