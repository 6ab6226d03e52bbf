/// <summary>
/// One hit sent from a team to the battle screen: which side struck, which side takes it, and
/// the rolled damage before defence.
/// </summary>
public class AttackData
{
    public UnitData.KIND from = UnitData.KIND.HERO;
    public UnitData.KIND to = UnitData.KIND.MONSTER;
    public int damage = 0;
}
