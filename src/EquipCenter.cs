using System;

/// <summary>
/// Equipment stats from EquipmentsTable, and the equipped item of each EquipmentsTable.KIND,
/// kept as a unique_no per kind in UserData.equip_list (-1 when the slot is empty).
/// </summary>
public class EquipCenter
{
    public static EquipData GetStats(Equip equip)
    {
        EquipmentsTable table = CSVData.EquipmentsList.Find(a => a.Index == equip.index);

        EquipData data = new EquipData(equip.index, equip.unique_no);
        data.kind = table.GetKind();
        data.grade_kind = table.GetGradeKind();
        data.hp = table.HP;
        data.attack = table.ATK;
        data.defence = table.DEF;
        data.speed = table.SPD;
        data.image = table.Image;

        return data;
    }

    public static void SetSlot(EquipmentsTable.KIND kind, int unique_no)
    {
        UserData.Instance.equip_list[(int)kind] = unique_no;
        UserData.Instance.Save("Equip", true);
    }

    /// <summary>
    /// The equipped item of the kind, or null when the slot is empty or the item is gone.
    /// </summary>
    public static EquipData GetSlot(EquipmentsTable.KIND kind)
    {
        int unique_no = UserData.Instance.equip_list[(int)kind];
        if (unique_no == -1)
            return null;

        Equip equip = UserData.Instance.equip_inventory.Find(a => a.unique_no == unique_no);
        if (equip == null)
            return null;

        return GetStats(equip);
    }

    /// <summary>
    /// The equipped items' stats added up; all zero with nothing equipped.
    /// </summary>
    public static EquipData GetEquipTotal()
    {
        EquipData total = new EquipData();

        for (int i = 0; i < Enum.GetValues(typeof(EquipmentsTable.KIND)).Length; i++)
        {
            EquipData data = GetSlot((EquipmentsTable.KIND)i);
            if (data == null)
                continue;

            total.hp += data.hp;
            total.attack += data.attack;
            total.defence += data.defence;
            total.speed += data.speed;
        }

        return total;
    }
}
