// Stand-in for the project's Mathfx easing helpers (start, end, t in 0..1).
using System;

public class Mathfx {
    private const float Back = 1.70158f;

    // Overshoots and rings down to end, in a period of 0.3.
    public static float easeOutElastic(float start, float end, float value) {
        if (value <= 0) return start;
        if (value >= 1) return end;
        float vo = 1 + (float)(Math.Pow(2, -10 * value) * Math.Sin((value - 0.075) * 2 * Math.PI / 0.3));
        return start + (end - start) * vo;
    }
    // Pulls back below start before it moves on to end.
    public static float easeInBack(float start, float end, float value) {
        float vo = value * value * ((Back + 1) * value - Back);
        return start + (end - start) * vo;
    }
    // Overshoots end and settles back.
    public static float easeOutBack(float start, float end, float value) {
        float t = value - 1;
        float vo = t * t * ((Back + 1) * t + Back) + 1;
        return start + (end - start) * vo;
    }
}
