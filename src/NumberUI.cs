using UnityEngine;

/// <summary>
/// A counter label for int amounts (keys, team stats, HP). Setting value counts the label up (or down) to
/// it over half a second of game time; setting holdvalue shows the number at once.
/// </summary>
public class NumberUI : MonoBehaviour
{
    public UILabel lb_number;

    const float count_time = 0.5f;

    long target = 0;
    long from = 0;
    long current = 0;
    float play_time = 0f;
    bool is_count = false;

    public long value
    {
        set
        {
            from = current;
            target = value;
            play_time = 0f;
            is_count = true;
        }
    }

    public long holdvalue
    {
        set
        {
            target = value;
            current = value;
            is_count = false;
            lb_number.text = Defines.ReplacePrice(current);
        }
    }

    void Update()
    {
        if (!is_count)
            return;

        play_time += Time.deltaTime;
        float rate = Mathf.Clamp01(play_time / count_time);
        current = from + (long)((target - from) * (double)rate);
        lb_number.text = Defines.ReplacePrice(current);

        if (rate >= 1f)
            is_count = false;
    }
}
