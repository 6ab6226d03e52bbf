using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of ShopGoldTable.csv: ItemCount gold for Price gems.
/// </summary>
public class ShopGoldTable
{
    public ObscuredInt Price;
    public ObscuredInt ItemCount;
}
