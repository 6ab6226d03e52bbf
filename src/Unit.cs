/// <summary>
/// A hero as the save keeps it in UserData.unit_inventory: table index, level, star and the
/// unique_no that team slots refer to. Stats are worked out by UnitCenter.GetUnitStats.
/// </summary>
public class Unit
{
    public int index;
    public int level;
    public int star;
    public int unique_no;

    public Unit()
    {

    }

    public Unit(int level, int star, int index, int unique_no)
    {
        this.level = level;
        this.star = star;
        this.index = index;
        this.unique_no = unique_no;
    }
}
