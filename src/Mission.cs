/// <summary>
/// Tracks progress on one mission: AddCount and SetCount cap count at value, so count 8 with value
/// 10 after AddCount(5) gives 10; counts below zero are not clamped.
/// </summary>
public class Mission{
    public int index;
    public int count;
    public int value;
    public bool is_reward;
    public Mission()
    {

    }

    public Mission(int index, int count, int value)
    {
        this.index = index;
        this.count = count;
        this.value = value;
    }

    public void AddCount(int count)
    {
        this.count += count;
        SetCount(this.count);
    }

    public void SetCount(int count)
    {
        this.count = count;
        if( this.count > value){
            this.count = value;
        }
    }
}
