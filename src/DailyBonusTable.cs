using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of DailyBonusTable.csv: the bonus of day Index, Count of Kind (a Reward.KIND name).
/// </summary>
public class DailyBonusTable
{
    public ObscuredInt Index;
    public string Kind;
    public ObscuredInt Count;

    public Reward.KIND GetRewardKind()
    {
        return (Reward.KIND)System.Enum.Parse(typeof(Reward.KIND), Kind);
    }
}
