using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of SummonTable.csv: a summon offer (Count heroes for Cost of Cost_Kind, GOLD or GEM)
/// and the chance weight of each star for every hero it gives.
/// </summary>
public class SummonTable
{
    public ObscuredInt Index;
    public ObscuredInt Count;
    public ObscuredInt Cost;
    public string Cost_Kind;
    public ObscuredInt Star_1;
    public ObscuredInt Star_2;
    public ObscuredInt Star_3;
    public ObscuredInt Star_4;
    public ObscuredInt Star_5;

    public Reward.KIND GetCostKind()
    {
        return (Reward.KIND)Enum.Parse(typeof(Reward.KIND), Cost_Kind);
    }

    /// <summary>
    /// A star 1-5, each as likely as its weight among the five Star_ columns.
    /// </summary>
    public int GetResultStar()
    {
        int[] chances = new int[] { Star_1, Star_2, Star_3, Star_4, Star_5 };

        int total = 0;
        for (int i = 0; i < chances.Length; i++)
            total += chances[i];

        int rand = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < chances.Length; i++)
        {
            if (rand < chances[i])
                return i + 1;

            rand -= chances[i];
        }

        return 1;
    }
}
