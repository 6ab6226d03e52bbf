using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of HeroStatTable.csv, one per star (1-5) and class: level cap and level-up price,
/// evolution chance (%) and price, and the base and per-step stats UnitCenter.GetUnitStats uses.
/// </summary>
public class HeroStatTable
{
    public ObscuredInt Star;
    public ObscuredString Class;
    public ObscuredInt LV_MAX;
    public ObscuredInt LV_Price;
    public ObscuredInt Evolution_Chance;
    public ObscuredInt Evolution_Price;
    public ObscuredInt HP;
    public ObscuredInt HP_ADD;
    public ObscuredInt ATK;
    public ObscuredInt ATK_ADD;
    public ObscuredInt SPD;
    public ObscuredInt SPD_ADD;
    public ObscuredInt DEF;
    public ObscuredInt DEF_ADD;

    public UnitData.CLASS_KIND GetClassKind()
    {
        return (UnitData.CLASS_KIND)Enum.Parse(typeof(UnitData.CLASS_KIND), (string)Class);
    }
}
