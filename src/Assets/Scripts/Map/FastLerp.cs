using UnityEngine;

public static class FastLerp
{
    /// <summary>
    /// Lerps component by component, t clamped to 0..1.
    /// </summary>
    public static Vector3 Lerp3(Vector3 a, Vector3 b, float t)
    {
        t = Mathf.Clamp01(t);
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }
}
