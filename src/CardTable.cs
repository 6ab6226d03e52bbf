using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A row of CardTable.csv: a secret card, its grade (C common, B rare, A epic, S legendary) and
/// its picture.
/// </summary>
public class CardTable
{
    public enum GRADE_KIND
    {
        C,
        B,
        A,
        S
    }

    public ObscuredInt Index;
    public string Grade;
    public string Image;

    public GRADE_KIND GetGradeKind()
    {
        return (GRADE_KIND)Enum.Parse(typeof(GRADE_KIND), Grade);
    }
}
