/*
 * Loops a tutorial arrow along a chain of UI points, easing its position and fading its color with
 * animation curves. Setup must run first: it supplies the cycle time and the points, puts the
 * arrow on the first point and activates it. Each Update then advances a 0–1 phase and places the
 * arrow on the matching segment.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class TurtorialArrow : MonoBehaviour
{
    [SerializeField]
    [FormerlySerializedAs("Image")]
    private Image image;
    [SerializeField]
    private RectTransform rectTransform;
    [SerializeField]
    private AnimationCurve movementCurve;
    [SerializeField]
    private AnimationCurve colorCurve;

    [SerializeField]
    private Color startingColor;
    [SerializeField]
    private Color endColor;

    [SerializeField]
    private Vector3 pos;
    private int currentConcetion;
    private float totalTime;

    [SerializeField]
    private RectTransform[] lerpTranPoints;

    private float lerpT;
    void Update()
    {
        // One full pass takes totalTime seconds; past 1 the phase wraps, so 1.2 becomes 0.2.
        lerpT += Time.deltaTime / totalTime;
        if (lerpT > 1)
            lerpT = lerpT % 1;



        pos = MulitPointLerpUnclamped(lerpTranPoints, movementCurve.Evaluate(lerpT),out int n);

        rectTransform.position = pos;

        image.color = Color.Lerp(endColor, startingColor, colorCurve.Evaluate(lerpT));

        SetConcetion(n, lerpTranPoints);


    }

    private void SetConcetion(int number, RectTransform[] tranPoints)
    {

    }

    private Vector3 MulitPointLerpUnclamped(RectTransform[] tranPoints, float t, out int concentionNumber)
    {
        float startT = t;

        // With three points and t 0.75, t becomes 1.5; the loop skips segment 0 because 1 is below
        // 1.5, picks segment 1 and lerps halfway, 0.5, from point 1 to point 2.
        t = t * (tranPoints.Length - 1);


        for (int i = 0; i < tranPoints.Length - 1; i++)
        {
            if (i + 1 >= t)
            {
                t -= i;
                concentionNumber = i;
                return Vector3.LerpUnclamped(tranPoints[i].position, tranPoints[i + 1].position, t);
            }
        }

        // Reached only when the curve output exceeds 1; the arrow then extrapolates along the last
        // segment using the unscaled value.
        if (t > tranPoints.Length - 1)
        {
            concentionNumber = tranPoints.Length - 2;
            return Vector3.LerpUnclamped(tranPoints[tranPoints.Length - 2].position, tranPoints[tranPoints.Length - 1].position, startT);
        }
        concentionNumber = 0;
        return Vector3.zero;
    }

    public void Setup(float totalTime, RectTransform[] lerpTranPoints)
    {
        this.totalTime = totalTime;
        this.lerpTranPoints = lerpTranPoints;
        this.currentConcetion = 0;

        rectTransform.position = lerpTranPoints[0].position;

        lerpT = 0;


        gameObject.SetActive(true);
    }


}
