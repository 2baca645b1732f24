// Stand-in for the community script Mathfx (Unify wiki): interpolations between start and end for a
// value taken in 0..1. Lerp is linear, Sinerp eases out (sine), Coserp eases in (cosine), Berp
// overshoots the end and settles on it (a damped oscillation of our own: 1 - cos(2.5 pi v) e^(-4v)).
using System;

public class Mathfx
{
    static float Clamp01(float value)
    {
        return value < 0f ? 0f : (value > 1f ? 1f : value);
    }

    public static float Lerp(float start, float end, float value)
    {
        value = Clamp01(value);
        return start + (end - start) * value;
    }

    public static float Sinerp(float start, float end, float value)
    {
        value = Clamp01(value);
        float f = (float)Math.Sin(value * Math.PI * 0.5);
        return start + (end - start) * f;
    }

    public static float Coserp(float start, float end, float value)
    {
        value = Clamp01(value);
        float f = 1f - (float)Math.Cos(value * Math.PI * 0.5);
        return start + (end - start) * f;
    }

    public static float Berp(float start, float end, float value)
    {
        value = Clamp01(value);
        if (value >= 1f)
            return end;
        float f = 1f - (float)(Math.Cos(2.5 * Math.PI * value) * Math.Exp(-4.0 * value));
        return start + (end - start) * f;
    }
}
