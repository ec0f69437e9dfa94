/*
 * Random color and vector helpers plus Color and Vector3 extensions; each random helper draws
 * every component independently between the matching components of min and max.
 */
using DG.Tweening;
using System;
using UnityEngine;

public static class RandomUtils
{
    public static Color RandomColor(Color min, Color max)
    {
        return new Color(
            UnityEngine.Random.Range(min.r, max.r),
            UnityEngine.Random.Range(min.g, max.g),
            UnityEngine.Random.Range(min.b, max.b),
            UnityEngine.Random.Range(min.a, max.a)
            );
    }

    public static Color RandomColorHSV(Color min, Color max)
    {
        // Hue, saturation and value are each drawn between the two colors' HSV values, so hue
        // takes the plain numeric range: hues of 0.9 and 0.1 can give 0.5, never 0.95.
        var ret = RandomVector(min.GetHSV(), max.GetHSV()).HSVToRGB();
        // Alpha is drawn separately because the HSV conversion leaves it out.
        return ret.With(a: UnityEngine.Random.Range(min.a, max.a));
    }

    public static Vector3 GetHSV(this Color c)
    {
        Color.RGBToHSV(c, out float h, out float s, out float v);
        return new Vector3(h, s, v);
    }

    public static Color HSVToRGB(this Vector3 V)
    {
        return Color.HSVToRGB(V.x, V.y, V.z);
    }

    /// <summary>
    /// Copies the color and replaces only the channels that are given, so c.With(a: 0) keeps r, g
    /// and b.
    /// </summary>
    public static Color With(this Color c, float? r = null, float? g = null, float? b = null, float? a = null)
        => new Color(r ?? c.r, g ?? c.g, b ?? c.b, a ?? c.a);

    public static Vector3 RandomVector(Vector3 min, Vector3 max)
    {
        return new Vector3(
            UnityEngine.Random.Range(min.x, max.x),
            UnityEngine.Random.Range(min.y, max.y),
            UnityEngine.Random.Range(min.z, max.z)
            );
    }

    /// <summary>
    /// Builds a vector whose three components all equal x.
    /// </summary>
    public static Vector3 xxx(this float x)
        => new Vector3(x, x, x);
}
