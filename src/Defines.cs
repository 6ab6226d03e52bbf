/*
 * Static helpers shared across the game: one speed factor that scales frame deltas and DOTween
 * together, conversions between second counts and DateTime or TimeSpan values around fixed
 * reference moments, shifting world positions by screen offsets through the main camera, and
 * string formatting for prices, bracketed color tags and Unity rich-text debug colors. The only
 * state is the private speed factor, which both time properties write.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using DG.Tweening;

public class Defines
{

    /// <summary>
    /// Callers supply the D2-padded fields, hours and minutes first or days first, so 5 and 7 give
    /// "05:07" with the first format.
    /// </summary>
    public static readonly string[] TimeFormat = { "{0:D2}:{1:D2}", "{0:D2}:{1:D2}:{2:D2}", "{0:D2}day {1:D2}:{2:D2}" };

    /// <summary>
    /// Shared multiplier read by both time properties; 1 means normal speed.
    /// </summary>
    private static float gameTime = 1f;
    /// <summary>
    /// Both setters write the same factor, so setting either one changes the other's getter and
    /// DOTween's global scale too. For example, a factor of 2 and an unscaled delta of 0.016 give
    /// 0.032.
    /// </summary>
    public static float timeUnScale
    {
        get { return Time.unscaledDeltaTime * Defines.gameTime; }
        set { DG.Tweening.DOTween.timeScale = value; Defines.gameTime = value; }
    }

    public static float timeScale
    {
        get { return Time.deltaTime * Defines.gameTime; }
        set { DG.Tweening.DOTween.timeScale = value; Defines.gameTime = value; }
    }

    public static System.TimeSpan GetRemainTime( float addtime )
    {
        // Negative inputs clamp to zero so the span is never negative; subtracting the same origin
        // turns the shifted DateTime back into a duration, so 3725 gives 1 hour 2 minutes 5
        // seconds.
        if (addtime < 0)
        {
            addtime = 0;
        }
        System.DateTime origin = new System.DateTime();
        return origin.AddSeconds(addtime) - origin;
    }

    public static double GetRealTimeNow()
    {
        return Time.realtimeSinceStartup;
    }

    public static double GetTimeNow()
    {
        // Counts seconds from a reference moment nine hours past the Unix epoch, measured against
        // local clock time; GetTimeNow(double) below turns such a count back into a DateTime.
        return (System.DateTime.Now - new System.DateTime(1970, 1, 1, 9, 0, 0, 0)).TotalSeconds;
    }

    public static System.DateTime GetTimeNow( double addtime )
    {
        return new System.DateTime(1970, 1, 1, 9, 0, 0, 0).AddSeconds(addtime);
    }

    public static System.DateTime GetTimeNowUTC( double addtime )
    {
        // Same conversion, but from the unshifted epoch.
        return new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(addtime);
    }

    public static System.TimeSpan GetTimeToSpan( int time )
    {
        System.TimeSpan span = System.TimeSpan.FromSeconds(time);
			// The result's ticks are the given seconds plus this reference moment's ticks, so it
			// measures from DateTime's zero point rather than being a plain duration.
			long ticks = new System.DateTime(1970, 1, 1, 9, 0, 0, 0).Ticks;
			span = System.TimeSpan.FromTicks(span.Ticks + ticks);
			return span;
		}

    public static Vector3 GetOffset(Vector3 pos, float x, float y)
    {
        // The round trip through screen space makes x and y pixel offsets, and the screen z from
        // WorldToScreenPoint keeps the original depth. It needs a camera tagged as main.
        Vector3 v = Camera.main.WorldToScreenPoint(pos);
        v.x += x;
        v.y += y;
        return Camera.main.ScreenToWorldPoint(v);
    }


		public static void ColorLabel(UILabel label, string hex)
    {
        // Text that already holds a closing tag is left untouched, so a label is not wrapped
        // twice.
        if (label.text.IndexOf("[-]") != -1)
        {
            return;
        }
        label.text = Defines.HexToString(label.text, hex);
    }

    public static string ReplacePrice(int price)
    {
        return Defines.ReplacePrice((long)price);
    }

    public static string ReplacePrice(float price)
    {
        // Rounds to a whole number with group separators from the current culture, so 1234.6 gives
        // 1,235.
        return string.Format("{0:#,##0}", price);
    }

    public static string ReplacePrice(long price)
    {
        return string.Format("{0:#,##0}", price);
    }

    public static string HexToString(object text, string hex)
    {
        return string.Format("[{0}]{1}[-]", hex, text.ToString());
    }

    public static string ColorToString(object text, Color color)
    {
        string hex = Defines.ColorToHex(color);
        return string.Format("[{0}]{1}[-]", hex, text.ToString());
    }

    public static string ColorToHex(Color32 color)
    {
        // Alpha is dropped; a Color argument converts to Color32 first, so red gives FF0000.
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

    public static string ColorToString( object text )
    {
        return Defines.ColorToString(text, GTColor.aqua);
    }

    public static string DebugColor(object text, string color = null)
    {
        // A null or empty color falls back to white in the Unity rich-text color tag.
        if (string.IsNullOrEmpty(color))
        {
            color = "white";
        }
        return string.Format("<color={0}>{1}</color>", color.ToString(), text.ToString());
    }

    public static bool IsMobile
    {
        get
        {
            // Only Android and iOS players count; editors and desktop builds return false.
            if (UnityEngine.Application.platform == RuntimePlatform.Android || UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return true;
            }
            return false;
        }
    }

    // string list shuffle
    public static List<E> ShuffleList<E>(List<E> inputList)
    {
        // Moves items out of the input one at a time from random positions, so the caller's list
        // is left empty; an empty input gives an empty result.
        List<E> randomList = new List<E>();
        System.Random r = new System.Random();
        int randomIndex = 0;
        while (inputList.Count > 0)
        {
            randomIndex = r.Next(0, inputList.Count); //Choose a random object in the list
            randomList.Add(inputList[randomIndex]); //add it to the new, random list
            inputList.RemoveAt(randomIndex); //remove to avoid duplicates
        }

        return randomList; //return the new random list
    }
}
