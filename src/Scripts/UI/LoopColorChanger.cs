/*
 * Each frame, tints the sprite between minColor and maxColor. The blend amount comes from an
 * AnimationCurve sampled at the T of an AlternatingTime component.
 */
using UnityEngine;

public class LoopColorChanger : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer render;
    [SerializeField]
    private Color minColor;
    public Color MinColor
    {
        get { return minColor; }
        set { minColor = value; }
    }
    [SerializeField]
    private Color maxColor;
    public Color MaxColor
    {
        get { return maxColor; }
        set { maxColor = value; }
    }
    [SerializeField]
    private AnimationCurve curve;
    [SerializeField]
    private AlternatingTime alternatingTime;
      

    private void Update()
    {
        // Color.Lerp clamps the curve result to 0..1, so curve values beyond that range hold at
        // one of the two colors.
        render.color = Color.Lerp(minColor, maxColor, curve.Evaluate(alternatingTime.T));
    }

}
