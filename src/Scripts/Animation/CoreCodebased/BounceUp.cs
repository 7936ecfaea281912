/*
 * Lifts and rescales a transform. Over duration seconds it moves from its current position by
 * moveVector and blends scale from startScale to endScale, each shaped by an AnimationCurve3. All
 * three entry points wait one frame, run the same loop and, unless aborted, apply the curves at t
 * = 1. They then call Stop on the controller they were given. They differ only in the callback: a
 * plain end event, an end event with an argument, or a per-frame action given the progress t.
 */
using System.Collections;
using UnityEngine;

public class BounceUp : CodebasedAnimationBase
{
    [SerializeField]
    private Vector3 moveVector;
    [SerializeField]
    private AnimationCurve3 moveCurve;

    [SerializeField]
    private Vector3 startScale;
    [SerializeField]
    private Vector3 endScale;
    [SerializeField]
    private AnimationCurve3 scaleCurve;

    [SerializeField]
    private float duration;

    public override IEnumerator RunAnimation(CoroutineController coroutineController,Transform transfrom,System.Action endEvent = null)
    {
        // Because of this first yield, the start position is read one frame after the coroutine
        // starts, so a move made during that frame becomes the base.
        yield return null;

        Vector3 startPos = transfrom.position;
        // The end is relative: a position of (2,0,0) with moveVector (0,1,0) gives an end of
        // (2,1,0).
        Vector3 endPos = startPos + moveVector;

        float t = 0;

        while (t < 1 && coroutineController.Running)
        {
            // Unlike position, scale uses the absolute startScale and endScale, ignoring the
            // transform's scale at start.
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, t);
            transfrom.position = moveCurve.IndividuleModedVectorLerpUnclamp(startPos, endPos, t);

            yield return null;

            t += Time.deltaTime / duration;
        }

        if(!coroutineController.Abort)
        {
            // The end state is computed through the curves at t = 1 instead of being copied from
            // endScale and endPos, so it matches whatever the curves give at their end.
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, 1);
            transfrom.position = moveCurve.IndividuleModedVectorLerpUnclamp(startPos, endPos, 1);

            if (endEvent != null)
            {
                endEvent();
            }
        }

        // Reached on every path out of the loop, aborted or not, so Stop is always called on the
        // controller passed in.
        coroutineController.Stop();
    }

    public override IEnumerator RunAnimation<T>(CoroutineController coroutineController, Transform transfrom, System.Action<T> endEvent, T arg)
    {
        yield return null;

        Vector3 startPos = transfrom.position;
        Vector3 endPos = startPos + moveVector;

        float t = 0;

        while (t < 1 && coroutineController.Running)
        {
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, t);
            transfrom.position = moveCurve.IndividuleModedVectorLerpUnclamp(startPos, endPos, t);

            yield return null;

            t += Time.deltaTime / duration;
        }

        if (!coroutineController.Abort)
        {
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, 1);
            transfrom.position = moveCurve.IndividuleModedVectorLerpUnclamp(startPos, endPos, 1);

            if (endEvent != null)
            {
                endEvent(arg);
            }
        }

        coroutineController.Stop();
    }

    public override IEnumerator RunAnimationActionEachFrame(CoroutineController coroutineController, Transform transfrom, System.Action<float> actionEachFrame)
    {
        yield return null;

        Vector3 startPos = transfrom.position;
        Vector3 endPos = startPos + moveVector;

        float t = 0;

        while (t < 1 && coroutineController.Running)
        {
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, t);
            transfrom.position = moveCurve.IndividuleModedVectorLerpUnclamp(startPos, endPos, t);
            // actionEachFrame must not be null; it gets the same t as the transform, from 0 up to
            // just below 1, then exactly 1 after the loop unless aborted.
            actionEachFrame(t);

            yield return null;

            t += Time.deltaTime / duration;
        }

        if (!coroutineController.Abort)
        {
            transfrom.localScale = scaleCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, 1);
            transfrom.position = moveCurve.IndividuleModedVectorLerpUnclamp(startPos, endPos, 1);
            actionEachFrame(1);
        }

        coroutineController.Stop();
    }
}
