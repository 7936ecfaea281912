/*
 * Pair of per-axis curves. Each method evaluates x and y at t and uses the results as blend
 * weights, as scale factors or as raw values.
 */
using UnityEngine;

[System.Serializable]
public class AnimationCurve2
{
    public AnimationCurve x;
    public AnimationCurve y;

    public AnimationCurve2()
    {

    }

    public AnimationCurve2(AnimationCurve x, AnimationCurve y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Curve values outside 0 to 1 extrapolate past a or b. With a (0,0), b (10,10), tx 0.5 and ty
    /// 1, the result is (5,10).
    /// </summary>
    public Vector2 IndividuleModedVectorLerpUnclamp(Vector2 a, Vector2 b, float t)
    {
        float tx = x.Evaluate(t);
        float ty = y.Evaluate(t);

        float px = (1 - tx) * a.x + tx * b.x;
        float py = (1 - ty) * a.y + ty * b.y;

        return new Vector2(px, py);
    }

    public Vector2 IndividuleVectorMod(Vector2 vec, float t)
    {
        return new Vector2(vec.x * x.Evaluate(t), vec.y * y.Evaluate(t));
    }

    public Vector2 ToVector2(float t)
    {
        return new Vector2(x.Evaluate(t), y.Evaluate(t));
    }
}
