/*
 * Returns a long from nMin upward by adding int-sized random steps of at most 2,100,000,000 until
 * the remaining span fits in one Random.Range call.
 */
using UnityEngine;

public class LongRandom
{
    public static long Range(long nMin, long nMax)
    {
        long remain;

        remain = nMax - nMin;
        long nAdd = nMin;


        while (true)
        {
            if (remain <= 2100000000)
            {
                // The int Range excludes its maximum, so a remaining span of 0 adds 0.
                nAdd += Random.Range(0, (int)remain);
                break;
            }

            nAdd += Random.Range(0, 2100000000);

            remain -= 2100000000;
        }

        return nAdd;
    }
}
