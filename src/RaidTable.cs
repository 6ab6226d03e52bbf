using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of RaidTable.csv: one raid boss (UserData.raid_index names the current one), its stats,
/// the keys an attempt costs and what killing it pays (gold and an equipment grade 1-5).
/// </summary>
public class RaidTable
{
    public ObscuredInt Index;
    public string Image;
    public ObscuredString Class;
    public ObscuredInt LV;
    public ObscuredInt Star;
    public ObscuredLong HP;
    public ObscuredLong ATK;
    public ObscuredLong SPD;
    public ObscuredLong DEF;
    public ObscuredInt Key;
    public ObscuredInt Reward_Grade_Min;
    public ObscuredInt Reward_Grade_Max;
    public ObscuredInt Reward_Gold;

    public UnitData.CLASS_KIND GetClassKind()
    {
        return (UnitData.CLASS_KIND)Enum.Parse(typeof(UnitData.CLASS_KIND), (string)Class);
    }
}
