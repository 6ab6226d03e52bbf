/*
 * Holds one equipment item's table index, unique number, kind, grade, combat stats and image and
 * sort names, with a Clone that copies every field.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class EquipData
{
    public int index;
    public int unique_no;
    public EquipmentsTable.KIND kind;
    public EquipmentsTable.GRADE_KIND grade_kind;
    /// <summary>
    /// Stats use ObscuredLong from the anti-cheat library instead of plain long.
    /// </summary>
    public ObscuredLong hp;
    public ObscuredLong attack;
    public ObscuredLong defence;
    public ObscuredLong speed;
    public string image;
    public string sort_name;
    public EquipData()
    {

    }

    public EquipData(int index)
    {
        this.index = index;
    }

    public EquipData(int index, int unique_no)
    {
        this.index = index;
        this.unique_no = unique_no;
    }

    public EquipData Clone()
    {
        return (EquipData)this.MemberwiseClone();
    }
}
