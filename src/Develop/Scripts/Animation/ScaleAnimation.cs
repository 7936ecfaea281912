/*
 * Scales a transform between two sizes over a set duration: each frame the curve blends startScale
 * and endScale at a normalized time t, multiplied by the ScaleController's Scale. Unless aborted
 * it snaps to t = 1 and fires the end callback; the two overloads differ only in whether that
 * callback takes an argument.
 */
using System;
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "CodebasedAnimation/Scale")]
public class ScaleAnimation : CodebasedAnimationBase
{
    [SerializeField]
    private AnimationCurve2 scaleCurve;
    [SerializeField]
    private Vector2 startScale;
    [SerializeField]
    private Vector2 endScale;
    [SerializeField]
    private float duration;
    [SerializeField]
    private ScaleController scaleController;
    

    public override IEnumerator RunAnimation(CoroutineController coroutineController, Transform transfrom, Action endEvent = null)
    {
        float t = 0.0f;

        while (t < 1.0f && coroutineController.Running)
        {
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, t) * scaleController.Scale;
            yield return null;
            // t counts in fractions of duration: with duration 0.5 and deltaTime 0.02, t rises
            // 0.04 per frame, 25 frames in all; a duration of 0 makes t infinite after the first
            // frame.
            t += Time.deltaTime / duration;
        }

        if(!coroutineController.Abort)
        {
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, 1) * scaleController.Scale;

            if (endEvent != null)
            {
                endEvent();
            }
        }

        // Stop is called even after an abort.
        coroutineController.Stop();
    }

    public override IEnumerator RunAnimation<T>(CoroutineController coroutineController, Transform transfrom, Action<T> endEvent, T arg)
    {
        float t = 0.0f;

        while (t < 1.0f && coroutineController.Running)
        {
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, t) * scaleController.Scale;
            yield return null;
            t += Time.deltaTime / duration;
        }

        if (!coroutineController.Abort)
        {
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, 1) * scaleController.Scale;

            if (endEvent != null)
            {
                endEvent(arg);
            }
        }

        coroutineController.Stop();
    }
}
