/*
 * Blends two vectors with one curve per axis. Each curve turns t into that axis's blend weight,
 * unclamped, so curve values outside 0..1 overshoot the endpoints.
 */
using UnityEngine;

[System.Serializable]
public class AnimationCurve3
{
    public AnimationCurve x;
    public AnimationCurve y;
    public AnimationCurve z;

    public Vector3 IndividuleModedVectorLerpUnclamp(Vector3 a, Vector3 b, float t)
    {
        float tx = x.Evaluate(t);
        float ty = y.Evaluate(t);
        float tz = z.Evaluate(t);

        float px = (1 - tx) * a.x + tx * b.x;
        float py = (1 - ty) * a.y + ty * b.y;
        float pz = (1 - tz) * a.z + tz * b.z;

        return new Vector3(px, py, pz);
    }
}
