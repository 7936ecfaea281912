/*
 * Four per-channel curves that shape colour blends, so channels can fade at different rates. Each
 * method evaluates red, green, blue and alpha at t and uses the results as blend weights, as
 * multipliers or as raw channel values.
 */
using UnityEngine;

[System.Serializable]
public class AnimationCurveColor
{
    public AnimationCurve red;
    public AnimationCurve green;
    public AnimationCurve blue;
    public AnimationCurve alpha;

    public AnimationCurveColor()
    {

    }

    public AnimationCurveColor(AnimationCurve red, AnimationCurve green, AnimationCurve blue, AnimationCurve alpha)
    {
        this.red = red;
        this.green = green;
        this.blue = blue;
        this.alpha = alpha;
    }

    public Color IndividuleModedColorLerp(Color a, Color b, float t)
    {
        // Only t is clamped; curve outputs above 1 or below 0 still push a channel past a or b.
        float c = Mathf.Clamp01(t);
        float r_ = red.Evaluate(c);
        float g_ = green.Evaluate(c);
        float b_ = blue.Evaluate(c);
        float a_ = alpha.Evaluate(c);

        // With a red 0, b red 1 and the red curve giving 0.25, red_ is 0.25.
        var red_ = b.r * r_ + a.r * (1f - r_);
        var green_ = b.g * g_ + a.g * (1f - g_);
        var blue_ = b.b * b_ + a.b * (1f - b_);
        var alpha_ = b.a * a_ + a.a * (1f - a_);
        return new Color(red_, green_, blue_, alpha_);
    }

    /// <summary>
    /// Same blend as IndividuleModedColorLerp, but t goes to the curves unclamped, so values beyond
    /// the last key follow each curve's wrap mode.
    /// </summary>
    public Color IndividuleModedColorLerpUnclamp(Color a, Color b, float t)
    {
        float r_ = red.Evaluate(t);
        float g_ = green.Evaluate(t);
        float b_ = blue.Evaluate(t);
        float a_ = alpha.Evaluate(t);


        var red_ = b.r * r_ + a.r * (1f - r_);
        var green_ = b.g * g_ + a.g * (1f - g_);
        var blue_ = b.b * b_ + a.b * (1f - b_);
        var alpha_ = b.a * a_ + a.a * (1f - a_);
        return new Color(red_, green_, blue_, alpha_);
    }

    public Color IndividuleColorMod(Color color, float t)
    {
        return new Color(color.r * red.Evaluate(t), color.g * green.Evaluate(t), color.b * blue.Evaluate(t), color.a * alpha.Evaluate(t));
    }

    public Color ToColor(float t)
    {
        return new Color(red.Evaluate(t), green.Evaluate(t), blue.Evaluate(t), alpha.Evaluate(t));
    }
}
