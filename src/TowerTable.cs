using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of TowerTable.csv: the monsters of the floors Floor_Min..Floor_Max. HP/ATK/SPD/DEF and
/// Reward are the group's totals on Floor_Min and grow by their *_ADD column each floor above it
/// (GameConfig.floor); floors past the last row keep growing on the last row.
/// </summary>
public class TowerTable
{
    public ObscuredInt Floor_Min;
    public ObscuredInt Floor_Max;
    public ObscuredInt Monster_Count;
    public ObscuredInt Monster_LV;
    public ObscuredInt Monster_Star;
    public ObscuredInt Monster_Index_Min;
    public ObscuredInt Monster_Index_Max;
    public ObscuredLong HP;
    public ObscuredLong HP_ADD;
    public ObscuredLong ATK;
    public ObscuredLong ATK_ADD;
    public ObscuredLong SPD;
    public ObscuredLong SPD_ADD;
    public ObscuredLong DEF;
    public ObscuredLong DEF_ADD;
    public ObscuredLong Reward;
    public ObscuredLong Reward_ADD;

    public bool IsFloor(int floor)
    {
        return Floor_Min <= floor && floor <= Floor_Max;
    }

    int GetStep()
    {
        return GameConfig.floor - Floor_Min;
    }

    public int GetMonsterCount()
    {
        return Monster_Count;
    }

    /// <summary>
    /// The group's total level (GameMenu_Main divides it by the monster count): each monster is
    /// Monster_LV on Floor_Min, one level more each floor.
    /// </summary>
    public int GetMonsterLevel()
    {
        return (Monster_LV + GetStep()) * Monster_Count;
    }

    public int GetMonsterStar()
    {
        return Monster_Star;
    }

    /// <summary>
    /// A monster picture index (Images/Monster/m_NNN) between the two index columns.
    /// </summary>
    public int GetMonsterIndex()
    {
        return UnityEngine.Random.Range((int)Monster_Index_Min, (int)Monster_Index_Max + 1);
    }

    public long GetMonsterHP()
    {
        return HP + HP_ADD * GetStep();
    }

    public long GetMonsterAttack()
    {
        return ATK + ATK_ADD * GetStep();
    }

    public long GetMonsterSpeed()
    {
        return SPD + SPD_ADD * GetStep();
    }

    public long GetMonsterDefense()
    {
        return DEF + DEF_ADD * GetStep();
    }

    /// <summary>
    /// Gold for clearing the current floor.
    /// </summary>
    public long GetReward()
    {
        return Reward + Reward_ADD * GetStep();
    }
}
