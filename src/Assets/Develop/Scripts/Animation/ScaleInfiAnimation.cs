/*
 * Loops a transform's local scale between two vectors along a per-axis curve while its coroutine
 * controller keeps running, multiplying each frame by a shared scale factor, then fires an
 * optional end callback unless the run was aborted.
 */
using System;
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "CodebasedAnimation/ScaleInfi")]
public class ScaleInfiAnimation : CodebasedAnimationBase {

    [SerializeField]
    private Vector3 startScale;
    [SerializeField]
    private Vector3 endScale;
    [SerializeField]
    private AnimationCurve3 scaleCurve;
    [SerializeField]
    private float loopDuration;
    [SerializeField]
    private ScaleController scaleController;

    /// <summary>
    /// Each pass restarts t at 0, so the scale jumps back to startScale instead of swinging back;
    /// one pass lasts loopDuration seconds because t grows by deltaTime / loopDuration, e.g. 0.5 s
    /// at 60 fps is about 30 frames.
    /// </summary>
    public override IEnumerator RunAnimation(CoroutineController coroutineController, Transform transfrom, Action endEvent = null)
    {
        while(coroutineController.Running)
        {
            float t = 0.0f;

            while (t < 1.0f && coroutineController.Running)
            {
                transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, t) * scaleController.Scale;
                yield return null;
                t += Time.deltaTime / loopDuration;
            }
        }

        if(!coroutineController.Abort && endEvent != null)
        {
            endEvent();
        }
    }

    /// <summary>
    /// Same loop as the non-generic overload; only the callback differs, receiving arg.
    /// </summary>
    public override IEnumerator RunAnimation<T>(CoroutineController coroutineController, Transform transfrom, Action<T> endEvent, T arg)
    {
        while (coroutineController.Running)
        {
            float t = 0.0f;

            while (t < 1.0f && coroutineController.Running)
            {
                transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, t) * scaleController.Scale;
                yield return null;
                t += Time.deltaTime / loopDuration;
            }
        }

        if (!coroutineController.Abort && endEvent != null)
        {
            endEvent(arg);
        }
    }
}
