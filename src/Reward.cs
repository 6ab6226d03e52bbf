/// <summary>
/// What a purchase, coupon, mission or daily bonus paid: the currency and the amount.
/// </summary>
public class Reward
{
    public enum KIND
    {
        GOLD,
        GEM,
        KEY
    }

    public KIND kind = KIND.GOLD;
    public int reward_count = 0;

    public Reward()
    {

    }

    public Reward(KIND kind, int count)
    {
        this.kind = kind;
        this.reward_count = count;
    }
}
