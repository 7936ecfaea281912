/*
 * Moves a transform so endNode lines up with the camera, then scales it by endMultiScale while
 * shifting it to keep endNode in place, fading sprite alpha late in the zoom. Both phases step
 * once per frame and stop early when the controller stops running.
 */
using System.Collections;
using UnityEngine;

public class StartUpZoomAnimation : ScriptableObject
{
    [SerializeField]
    private AnimationCurve2 zoomCurve;
    [SerializeField]
    private AnimationCurve transparretCurve;
    [SerializeField]
    private AnimationCurve2 movementCurve;
    [SerializeField]
    private float startTranspparrentsi;
    [SerializeField]
    private float endTranspparrentsi;
    [SerializeField]
    private Vector3 endMultiScale;
    [SerializeField]
    private float zoomTime;
    [SerializeField, Range(0,1)]
    private float transparrentTirggerProc;
    [SerializeField]
    private float movementTime;

    public virtual IEnumerator RunAnimation(CoroutineController coroutineController, Transform transfrom, SpriteRenderer[] spriteRenders,Camera camera, Transform endNode, System.Action endEvent = null)
    {
        yield return null;

        Vector3 startScale = transfrom.localScale;

        // Per-axis product, e.g. scale (2,2,1) times (3,3,1) gives (6,6,1).
        float newX = transfrom.localScale.x * endMultiScale.x;
        float newY = transfrom.localScale.y * endMultiScale.y;
        float newZ = transfrom.localScale.z * endMultiScale.z;

        Vector3 endScale = new Vector3(newX, newY, newZ);

        Vector3 cameraPostion = camera.transform.position;
        // Taking z from endNode makes the shift purely x/y: camera (5,0,-10), endNode (2,1,0)
        // moves the transform by (3,-1,0).
        cameraPostion.z = endNode.position.z;

        Vector3 endPostion = transfrom.position + cameraPostion - endNode.position;
        Vector3 startPostion = transfrom.position;

        float t = 0;

        while (t < 1 && coroutineController.Running)
        {
            transfrom.position = movementCurve.IndividuleModedVectorLerpUnclamp(startPostion, endPostion, t);
            yield return null;

            t += Time.deltaTime / movementTime;
        }

        if (coroutineController.Running)
        {
            transfrom.position = movementCurve.IndividuleModedVectorLerpUnclamp(startPostion, endPostion, 1);
            Vector3 postionOffset = transfrom.position - endNode.position;
            // Offset times (multiplier - 1) is the shift that holds endNode's spot fixed when
            // scaling about the pivot: offset (1,0), multiplier 3 moves the transform by (2,0).
            postionOffset.x *= (endMultiScale.x - 1);
            postionOffset.y *= (endMultiScale.y - 1);

            endPostion = transfrom.position + postionOffset;
            startPostion = transfrom.position;
        }


        t = 0;

        while (t < 1 && coroutineController.Running)
        {
            transfrom.position = zoomCurve.IndividuleModedVectorLerpUnclamp(startPostion, endPostion, t);
            transfrom.localScale = zoomCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, t);

            if (t >= transparrentTirggerProc)
            {
                // Remaps the rest of the zoom to 0..1: trigger 0.6, t 0.8 gives 0.5. Since the
                // loop needs t < 1, a trigger of 1 never reaches this division.
                float newT = (t - transparrentTirggerProc) / (1 - transparrentTirggerProc);

                foreach (SpriteRenderer render in spriteRenders)
                {
                    Color currentAlpha = render.color;
                    float tCache = transparretCurve.Evaluate(newT);

                    // Only alpha changes, blending the two transparency values by the curve; RGB
                    // is kept.
                    currentAlpha.a = (1 - tCache) * startTranspparrentsi + tCache * endTranspparrentsi;
                    render.color = currentAlpha;
                }
            }

            yield return null;
            t += Time.deltaTime / zoomTime;
        }

        // Alpha is not snapped here and keeps its last frame's value.
        if (coroutineController.Running)
        {
            transfrom.localScale = zoomCurve.IndividuleModedVectorLerpUnclamp(startScale, endScale, 1);
            transfrom.position = zoomCurve.IndividuleModedVectorLerpUnclamp(startPostion, endPostion, 1);
        }

        // Fires unless Abort is set, even if Running stopped the phases early.
        if(!coroutineController.Abort && endEvent != null)
        {
            endEvent();
        }
    }


}
