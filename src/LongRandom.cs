using UnityEngine;

public class LongRandom
{
    public static long Range(long nMin, long nMax)
    {
        long result;

        result = nMax - nMin;
        long nAdd = nMin;


        // Draws in int-sized chunks: 5,000,000,000 gives 2,100,000,000 + 2,100,000,000 +
        // 800,000,000.
        while (true)
        {
            if (result <= 2100000000)
            {
                nAdd += Random.Range(0, (int)result);
                break;
            }

            nAdd += Random.Range(0, (int)2100000000);

            result -= 2100000000;
        }

        return nAdd;
    }
}
