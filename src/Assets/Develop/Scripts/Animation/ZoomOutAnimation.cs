/*
 * Plays a two-phase zoom on a transform: it shrinks the object from an enlarged scale while fading
 * its sprites, placed so endNode stays at the camera's x and y, then slides it back to where it
 * began. Both phases are per-frame loops that stop early when the controller stops running, and
 * the end callback fires only when the run was not aborted.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ZoomOutAnimation : ScriptableObject
{
    [SerializeField]
    private AnimationCurve2 zoomCurve;

    [SerializeField]
    private AnimationCurve transparretCurve;

    [SerializeField]
    private AnimationCurve2 movementCurve;

    [SerializeField]
    [Range(0, 1)]
    private float startTranspparrentsi;
    [SerializeField]
    [Range(0, 1)]
    private float endTranspparrentsi;

    [SerializeField]
    private Vector3 endMultiScale;
    [SerializeField]
    private float zoomTime;
    [SerializeField]
    [Range(0,1)]
    private float transparrentEndProc;

    [SerializeField]
    private float movementTime;

    public virtual IEnumerator RunAnimation(
        CoroutineController coroutineController, 
        Transform transfrom, 
        SpriteRenderer[] spriteRenders, 
        Camera camera,
        Transform endNode,
        System.Action endEvent = null)
    {
        

        // The current scale is the target; the start scale is that scale multiplied per axis by
        // endMultiScale, e.g. (1,1,1) by (3,3,1) gives (3,3,1).
        Vector3 endScale = transfrom.localScale;
        float newX = transfrom.localScale.x * endMultiScale.x;
        float newY = transfrom.localScale.y * endMultiScale.y;
        float newZ = transfrom.localScale.z * endMultiScale.z;

        Vector3 startScale = new Vector3(newX, newY, newZ);

        Vector3 cameraPostion = camera.transform.position;
        cameraPostion.z = endNode.position.z;

        // Shifts the object by the gap between the camera and endNode on x and y so endNode would
        // sit at the camera centre; z stays as it is because the camera z was replaced with
        // endNode's.
        Vector3 secondStartPostion = transfrom.position + cameraPostion - endNode.position;
        Vector3 secondEndPostion = transfrom.position;

        Vector3 endNodeEndPostionOffset = transfrom.position - endNode.position;

        // Scaling the offset from endNode by endMultiScale minus 1 enlarges the layout about
        // endNode, e.g. object (2,0), endNode (1,0), camera (0,0), multiplier 3: secondStart
        // (1,0), offset (2,0), start (3,0).
        endNodeEndPostionOffset.x *= endMultiScale.x - 1;
        endNodeEndPostionOffset.y *= endMultiScale.y - 1;

        Vector3 startPostion = secondStartPostion + endNodeEndPostionOffset;
        Vector3 endPostion = secondStartPostion;

        float t = 0.0f;
        while (t < 1.0f && coroutineController.Running)
        {
            transfrom.position = zoomCurve.IndividuleModedVectorLerpUnclamp(startPostion, endPostion, t);
            transfrom.localScale = zoomCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, t);

            // Alpha blends from startTranspparrentsi to endTranspparrentsi only over the first
            // transparrentEndProc fraction of the zoom, rescaled to 0..1, then holds the curve's
            // value at 1; with transparrentEndProc 0 the held branch runs every frame.
            if (t < transparrentEndProc)
            {
                float newT = t / transparrentEndProc;
                foreach (SpriteRenderer render in spriteRenders)
                {
                    Color c = render.color;
                    float mod = transparretCurve.Evaluate(newT);
                    c.a = (1 - mod)* startTranspparrentsi +  mod * endTranspparrentsi;
                    render.color = c;
                }
            }
            else
            {
                foreach (SpriteRenderer render in spriteRenders)
                {
                    Color c = render.color;
                    float mod = transparretCurve.Evaluate(1);
                    c.a = (1 - mod) * startTranspparrentsi + mod * endTranspparrentsi;
                    render.color = c;
                }
            }

            yield return null;
            t += Time.deltaTime / zoomTime;
        }

        // The loop exits after the last pose was written with t below 1, so the exact final pose
        // is set here unless the controller stopped.
        if (coroutineController.Running)
        {
            transfrom.localScale = zoomCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, 1);
            transfrom.position = zoomCurve.IndividuleModedVectorLerpUnclamp(startPostion, endPostion, 1);
        }

        
        t = 0.0f;
        while (t < 1.0f && coroutineController.Running)
        {
            transfrom.position = movementCurve.IndividuleModedVectorLerpUnclamp(secondStartPostion, secondEndPostion, t);
            yield return null;
            t += Time.deltaTime / movementTime;
        }


        if (!coroutineController.Abort && endEvent != null)
        {
            endEvent();
        }
    }
}
