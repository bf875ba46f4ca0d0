using UnityEngine;

/// <summary>
/// Colour helpers beyond UnityEngine.Color.
/// </summary>
public static class Colorx
{
    /// <summary>
    /// Blends a into b along the colour wheel: hue takes the shorter way round, saturation, value
    /// and alpha change linearly. t is clamped to 0..1. A grey end (no saturation) takes the hue of
    /// the other end, so fading from white to red stays red instead of passing other hues.
    /// </summary>
    public static Color Slerp(Color a, Color b, float t)
    {
        t = t < 0f ? 0f : (t > 1f ? 1f : t);
        ToHSV(a, out float hA, out float sA, out float vA);
        ToHSV(b, out float hB, out float sB, out float vB);
        if (sA <= 0f)
        {
            hA = hB;
        }
        else if (sB <= 0f)
        {
            hB = hA;
        }

        float delta = hB - hA;
        if (delta > 0.5f)
        {
            delta -= 1f;
        }
        else if (delta < -0.5f)
        {
            delta += 1f;
        }
        float h = hA + delta * t;
        h -= (float)System.Math.Floor(h);

        Color result = FromHSV(h, sA + (sB - sA) * t, vA + (vB - vA) * t);
        result.a = a.a + (b.a - a.a) * t;
        return result;
    }

    /// <summary>
    /// Hue, saturation and value, each 0..1.
    /// </summary>
    private static void ToHSV(Color c, out float h, out float s, out float v)
    {
        float max = System.Math.Max(c.r, System.Math.Max(c.g, c.b));
        float min = System.Math.Min(c.r, System.Math.Min(c.g, c.b));
        float range = max - min;
        v = max;
        s = max > 0f ? range / max : 0f;
        if (range <= 0f)
        {
            h = 0f;
        }
        else if (max == c.r)
        {
            h = (c.g - c.b) / range / 6f;
        }
        else if (max == c.g)
        {
            h = (2f + (c.b - c.r) / range) / 6f;
        }
        else
        {
            h = (4f + (c.r - c.g) / range) / 6f;
        }
        if (h < 0f)
        {
            h += 1f;
        }
    }

    private static Color FromHSV(float h, float s, float v)
    {
        float sector = h * 6f;
        int i = (int)System.Math.Floor(sector) % 6;
        float f = sector - (float)System.Math.Floor(sector);
        float p = v * (1f - s);
        float q = v * (1f - s * f);
        float u = v * (1f - s * (1f - f));
        switch (i)
        {
            case 0: return new Color(v, u, p);
            case 1: return new Color(q, v, p);
            case 2: return new Color(p, v, u);
            case 3: return new Color(p, q, v);
            case 4: return new Color(u, p, v);
            default: return new Color(v, p, q);
        }
    }
}
