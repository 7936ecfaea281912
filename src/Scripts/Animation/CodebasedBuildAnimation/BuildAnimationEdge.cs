/*
 * Moves a transform from startPoint to endPoint while scaling it, over duration seconds, adding
 * movementCurve to the node build animation's scale curve. Progress t runs from 0 towards 1 by
 * frame time over duration. The event fires on the first frame where t reaches eventRunTime /
 * duration, or after the final snap if the loop ended first. If the controller aborts, the event
 * does not fire from that point on. The two overloads differ only in whether endEvent receives
 * arg, and neither reads usePrefabScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildAnimationEdge : BuildAnimationNode
{
    [SerializeField]
    private AnimationCurve2 movementCurve;

    public IEnumerator RunAnimation<T>(CoroutineController coroutineController, Transform transfrom, Vector3 startPoint, Vector3 endPoint, Action<T> endEvent, T arg)
    {
        Vector3 animStartScale = startScale * scaleController.Scale;
        Vector3 animEndScale = endScale * scaleController.Scale;

        bool hasRunnedEvent = false;

        // Example: eventRunTime 0.3 and duration 0.6 give 0.5, so the event fires on the first
        // frame at or past halfway; an eventRunTime above duration leaves it for the end.
        float eventRunT = eventRunTime / duration;

        if (!coroutineController.Abort)
        {
            transfrom.position = startPoint;
            transfrom.localScale = animStartScale;
        }

        float t = 0;

        while (t < 1 && coroutineController.Running)
        {
            transfrom.position = movementCurve.IndividuleModedVectorLerpUnclamp(startPoint, endPoint, t);
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(animStartScale, animEndScale, t);

            if (hasRunnedEvent == false && eventRunT <= t && coroutineController.Abort == false)
            {
                hasRunnedEvent = true;

                if (endEvent != null)
                    endEvent(arg);
            }

            // t grows after the yield, so the first frame shows t = 0 and the last loop frame
            // shows a t just below 1.
            yield return null;

            t += Time.deltaTime / duration;
        }

        // The snap puts the transform exactly on the end values, which the loop never reaches
        // because it exits once t is 1 or more.
        if (!coroutineController.Abort)
        {
            transfrom.position = endPoint;
            transfrom.localScale = animEndScale;

            if (endEvent != null && hasRunnedEvent == false)
            {
                hasRunnedEvent = true;

                endEvent(arg);
            }
        }
    }

    /// <summary>
    /// Same steps as the generic overload, with an endEvent that takes no argument.
    /// </summary>
    public IEnumerator RunAnimation(CoroutineController coroutineController, Transform transfrom, Vector3 startPoint, Vector3 endPoint, Action endEvent = null)
    {
        Vector3 animStartScale = startScale * scaleController.Scale;
        Vector3 animEndScale = endScale * scaleController.Scale;

        bool hasRunnedEvent = false;

        float eventRunT = eventRunTime / duration;

        if (!coroutineController.Abort)
        {
            transfrom.position = startPoint;
            transfrom.localScale = animStartScale;
        }

        float t = 0;

        while (t < 1 && coroutineController.Running)
        {
            transfrom.position = movementCurve.IndividuleModedVectorLerpUnclamp(startPoint, endPoint, t);
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(animStartScale, animEndScale, t);

            if (hasRunnedEvent == false && eventRunT <= t && coroutineController.Abort == false)
            {
                hasRunnedEvent = true;

                if (endEvent != null)
                    endEvent();
            }

            yield return null;

            t += Time.deltaTime / duration;
        }

        if (!coroutineController.Abort)
        {
            transfrom.position = endPoint;
            transfrom.localScale = animEndScale;

            if (endEvent != null && hasRunnedEvent == false)
            {
                hasRunnedEvent = true;

                endEvent();
            }
        }
    }
}
