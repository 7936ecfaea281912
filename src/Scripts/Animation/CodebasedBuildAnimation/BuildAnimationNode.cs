/*
 * Grows a transform's local scale over duration seconds. It starts at startScale times
 * scaleController.Scale and ends at endScale times that value, or at the transform's own scale
 * when usePrefabScale is set. The path follows scaleCurve. The end event fires once t reaches
 * eventRunTime / duration, or at the final snap if it has not fired yet, and it is skipped once
 * the controller aborts. The plain and generic overloads share this logic.
 */
using System;
using System.Collections;
using UnityEngine;

public class BuildAnimationNode : CodebasedAnimationBase
{
    [SerializeField]
    protected float duration;
    [SerializeField]
    protected float eventRunTime;

    [SerializeField]
    protected Vector3 startScale;
    [SerializeField]
    protected Vector3 endScale;
    [SerializeField]
    protected bool usePrefabScale;

    [SerializeField]
    protected AnimationCurve2 scaleCurve;
    [SerializeField]
    protected ScaleController scaleController;

    public override IEnumerator RunAnimation(CoroutineController coroutineController, Transform transform, Action endEvent = null)
    {
        Vector3 animStartScale = startScale * scaleController.Scale;
        // The prefab scale is read before the next lines overwrite it, so the object grows back to
        // the scale it had when the coroutine first ran, without the scaleController factor.
        Vector3 animEndScale = usePrefabScale ? transform.localScale : endScale * scaleController.Scale;

        bool hasRunnedEvent = false;

        // With duration 0, the first increment makes t infinite, so the loop shows one frame at t
        // = 0 and then the end scale is applied.
        float eventRunT = eventRunTime / duration;

        if (!coroutineController.Abort)
        {
            transform.localScale = animStartScale;
        }

        float t = 0;

        // If Running becomes false while Abort stays false, the loop ends early but the block
        // below still snaps to the end scale and fires a pending event.
        while (t < 1 && coroutineController.Running)
        {
            transform.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(animStartScale, animEndScale, t);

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
            transform.localScale = animEndScale;

            if (endEvent != null && hasRunnedEvent == false)
            {
                hasRunnedEvent = true;

                endEvent();
            }
        }

        Debug.Log("Fuck");
    }

    /// <summary>
    /// Same timing and scale rules as the plain overload, passing arg to endEvent.
    /// </summary>
    public override IEnumerator RunAnimation<T>(CoroutineController coroutineController, Transform transform, Action<T> endEvent, T arg)
    {
        Vector3 animStartScale = startScale * scaleController.Scale;
        Vector3 animEndScale = usePrefabScale ? transform.localScale : endScale * scaleController.Scale;

        bool hasRunnedEvent = false;

        float eventRunT = eventRunTime / duration;

        if (!coroutineController.Abort)
        {
            transform.localScale = animStartScale;
        }

        float t = 0;

        while (t < 1 && coroutineController.Running)
        {
            transform.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(animStartScale, animEndScale, t);

            if (hasRunnedEvent == false && eventRunT <= t && coroutineController.Abort == false)
            {
                hasRunnedEvent = true;

                if (endEvent != null)
                    endEvent(arg);
            }

            yield return null;

            t += Time.deltaTime / duration;
        }

        if (!coroutineController.Abort)
        {
            transform.localScale = animEndScale;

            if (endEvent != null && hasRunnedEvent == false)
            {
                endEvent(arg);
            }
        }
    }
}
