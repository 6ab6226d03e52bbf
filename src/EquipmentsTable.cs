using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of EquipmentsTable.csv: one equipment, the slot kind it goes in, its grade (1-5, the
/// raid reward grades) and the stats it adds to the teams.
/// </summary>
public class EquipmentsTable
{
    // Slot kinds; the values are the slot indices 0..n-1 (UserData.equip_list, the slot lists).
    public enum KIND
    {
        Weapon,
        Armor,
        Helmet,
        Boots
    }

    // The grade numbers of the Grade column and of RaidTable.Reward_Grade_Min/Max.
    public enum GRADE_KIND
    {
        C = 1,
        B = 2,
        A = 3,
        S = 4,
        SS = 5
    }

    public ObscuredInt Index;
    public string Kind;
    public ObscuredInt Grade;
    public ObscuredLong HP;
    public ObscuredLong ATK;
    public ObscuredLong DEF;
    public ObscuredLong SPD;
    public string Image;

    public KIND GetKind()
    {
        return (KIND)Enum.Parse(typeof(KIND), Kind);
    }

    public GRADE_KIND GetGradeKind()
    {
        return (GRADE_KIND)(int)Grade;
    }
}
