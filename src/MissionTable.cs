using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of MissionTable.csv: a mission of Kind to reach Value, paying Reward_Count of
/// Reward_Kind (a Reward.KIND name).
/// </summary>
public class MissionTable
{
    public enum KIND
    {
        TowerKill,
        Floor,
        Summon
    }

    public ObscuredInt Index;
    public string Kind;
    public ObscuredInt Value;
    public string Reward_Kind;
    public ObscuredInt Reward_Count;

    public KIND GetKind()
    {
        return (KIND)Enum.Parse(typeof(KIND), Kind);
    }

    public Reward.KIND GetRewardKind()
    {
        return (Reward.KIND)Enum.Parse(typeof(Reward.KIND), Reward_Kind);
    }
}
