/// <summary>
/// Identifies one equipment item by table index and unique_no; Clone returns a shallow copy, so
/// changes to the copy's fields leave the original unchanged.
/// </summary>
public class Equip
{
    public int index;
    public int unique_no;
    public Equip()
    {

    }

    public Equip(int index)
    {
        this.index = index;
    }

    public Equip(int index, int unique_no)
    {
        this.index = index;
        this.unique_no = unique_no;
    }

    public Equip Clone()
    {
        return (Equip)this.MemberwiseClone();
    }
}
