using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A unit on screen or in battle: a hero, a tower monster or a raid boss. The constructors only
/// set who it is; hp/attack/speed/defence are filled by UnitCenter.GetUnitStats for heroes and
/// by the tower and raid tables for monsters and bosses.
/// </summary>
public class UnitData
{
    public enum KIND
    {
        HERO,
        MONSTER,
        BOSS
    }

    // Spelled as the Class column of HeroTable, HeroStatTable and RaidTable.
    public enum CLASS_KIND
    {
        Warrior,
        Wizard,
        Rogue,
        Knight
    }

    public enum STAT_KIND
    {
        HP,
        ATK,
        SPD,
        DEF
    }

    public KIND kind = KIND.HERO;
    public CLASS_KIND class_kind = CLASS_KIND.Warrior;
    public ObscuredInt index = 0;
    public ObscuredInt level = 1;
    public ObscuredInt star = 1;
    public ObscuredInt unique_no = 0;
    public ObscuredLong hp = 0;
    public ObscuredLong attack = 0;
    public ObscuredLong speed = 0;
    public ObscuredLong defence = 0;
    public string sort_name = string.Empty;

    public UnitData()
    {

    }

    public UnitData(int level, int star, int index)
    {
        this.level = level;
        this.star = star;
        this.index = index;
    }

    public UnitData(int level, int star, int index, int unique_no)
    {
        this.level = level;
        this.star = star;
        this.index = index;
        this.unique_no = unique_no;
    }

    public UnitData(KIND kind, int level, int star, int index)
    {
        this.kind = kind;
        this.level = level;
        this.star = star;
        this.index = index;
    }
}
