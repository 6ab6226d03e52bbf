using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of HeroTable.csv: one hero, its picture under Images/Hero, its class and its own stat
/// values, which UnitCenter.GetUnitStats multiplies by the HeroStatTable *_ADD columns.
/// </summary>
public class HeroTable
{
    public ObscuredInt Index;
    public string Image;
    public ObscuredString Class;
    public ObscuredInt HP;
    public ObscuredInt ATK;
    public ObscuredInt SPD;
    public ObscuredInt DEF;

    public UnitData.CLASS_KIND GetClassKind()
    {
        return (UnitData.CLASS_KIND)Enum.Parse(typeof(UnitData.CLASS_KIND), (string)Class);
    }

    /// <summary>
    /// The Index of a hero picked at random, each row as likely.
    /// </summary>
    public static int GetHeroSummonIndex()
    {
        return CSVData.HeroList[UnityEngine.Random.Range(0, CSVData.HeroList.Count)].Index;
    }
}
