/*
 * A world-map build animation that grows a transform's local scale over duration seconds along
 * scaleCurve. It starts at startScale times scaleController.Scale and ends at endScale times that
 * value, or at the transform's current scale when usePrefabScale is set. There is no eventRunTime.
 * endEvent fires only after the end scale is applied and is skipped on abort. Only the plain
 * overload refreshes a MapNode's sprite state first.
 */
using System;
using System.Collections;
using UnityEngine;
using SequenceWorldMap;

public class BuildAnimationWorldNode : CodebasedAnimationBase
{
    [SerializeField]
    protected float duration;
 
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
        // Read before the start scale is applied below, so usePrefabScale restores the scale the
        // object had when the coroutine began.
        Vector3 animEndScale = usePrefabScale ? transform.localScale : endScale * scaleController.Scale;

        if (!coroutineController.Abort)
        {
            // The sprite state is updated before the scale drops to the start value, so the node
            // shows its new sprite from the first frame of the growth.
            if (transform.GetComponent<MapNode>())
                transform.GetComponent<MapNode>().UpdateSpriteState(true);

            transform.localScale = animStartScale;
        }

        float t = 0;

        // Stopping without an abort still falls through to the snap and callback below; only Abort
        // skips them.
        while (t < 1 && coroutineController.Running)
        {
            transform.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(animStartScale, animEndScale, t);
           
            yield return null;

            t += Time.deltaTime / duration;
        }

        if (!coroutineController.Abort)
        {
            transform.localScale = animEndScale;

            if (endEvent != null)
            {
                endEvent();
            }
        }
    }

    /// <summary>
    /// Same growth as the plain overload, without the MapNode sprite update, passing arg to
    /// endEvent.
    /// </summary>
    public override IEnumerator RunAnimation<T>(CoroutineController coroutineController, Transform transform, Action<T> endEvent, T arg)
    {
        Vector3 animStartScale = startScale * scaleController.Scale;
        Vector3 animEndScale = usePrefabScale ? transform.localScale : endScale * scaleController.Scale;

        if (!coroutineController.Abort)
        {
            transform.localScale = animStartScale;
        }

        float t = 0;

        while (t < 1 && coroutineController.Running)
        {
            transform.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(animStartScale, animEndScale, t);
           
            yield return null;

            t += Time.deltaTime / duration;
        }

        if (!coroutineController.Abort)
        {
            transform.localScale = animEndScale;

            if (endEvent != null)
            {
                endEvent(arg);
            }
        }
    }
}
