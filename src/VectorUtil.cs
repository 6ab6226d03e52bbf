using UnityEngine;

/// <summary>
/// Sets single components of a transform's local position and scale.
/// </summary>
public static class VectorUtil
{
    public static void addlocaly(Transform t, float y)
    {
        Vector3 pos = t.localPosition;
        pos.y += y;
        t.localPosition = pos;
    }

    public static void localx(Transform t, float x)
    {
        Vector3 pos = t.localPosition;
        pos.x = x;
        t.localPosition = pos;
    }

    public static void localy(Transform t, float y)
    {
        Vector3 pos = t.localPosition;
        pos.y = y;
        t.localPosition = pos;
    }

    /// <summary>
    /// Sets x and y and keeps z.
    /// </summary>
    public static void localPosition2D(Transform t, float x, float y)
    {
        Vector3 pos = t.localPosition;
        pos.x = x;
        pos.y = y;
        t.localPosition = pos;
    }

    public static void scaleX(Transform t, float x)
    {
        Vector3 scale = t.localScale;
        scale.x = x;
        t.localScale = scale;
    }

    /// <summary>
    /// A scale of the same x and y with z left at 1.
    /// </summary>
    public static Vector3 scale2D(float scale)
    {
        return new Vector3(scale, scale, 1f);
    }
}
