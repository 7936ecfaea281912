/*
 * Moves a transform from startPoint to endPoint over duration seconds, scaling it from startScale
 * to endScale, both multiplied by scaleController.Scale, along movementCurve and scaleCurve. There
 * is no mid-way event: endEvent runs only after the final snap, and not at all if the controller
 * aborted.
 */
using System;
using System.Collections;
using UnityEngine;

public class BuildAnimationWorldEdge : BuildAnimationWorldNode
{
    [SerializeField]
    private AnimationCurve2 movementCurve;

    public IEnumerator RunAnimation(CoroutineController coroutineController, Transform transform, Vector3 startPoint, Vector3 endPoint, Action endEvent = null)
    {
        Vector3 animStartScale = startScale * scaleController.Scale;
        Vector3 animEndScale = endScale * scaleController.Scale;

       

        if (!coroutineController.Abort)
        {
            transform.position = startPoint;
            transform.localScale = animStartScale;
        }

        float t = 0;

        while (t < 1 && coroutineController.Running)
        {
            transform.position = movementCurve.IndividuleModedVectorLerpUnclamp(startPoint, endPoint, t);
            transform.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(animStartScale, animEndScale, t);
         
            yield return null;

            // At 60 fps with duration 1, t grows by about 0.017 per frame, so the move takes about
            // 60 frames before the snap.
            t += Time.deltaTime / duration;
        }

        if (!coroutineController.Abort)
        {
            transform.position = endPoint;
            transform.localScale = animEndScale;

            if (endEvent != null)
            {
                endEvent();
            }
        }
    }
}
