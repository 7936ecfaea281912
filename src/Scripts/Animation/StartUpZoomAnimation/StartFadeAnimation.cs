/*
 * Fades every given sprite renderer from startColor to endColor through colorCurver over
 * animationTime seconds, one step per frame, stopping early once the controller stops running.
 */
using System.Collections;
using UnityEngine;

public class StartFadeAnimation : ScriptableObject
{
    [SerializeField]
    private AnimationCurveColor colorCurver;
    [SerializeField]
    private float animationTime;
    [SerializeField]
    private Color startColor;
    [SerializeField]
    private Color endColor;

    public IEnumerator PlayAnimation(SpriteRenderer[] renderers,CoroutineController controller, System.Action endAction)
    {
        float t = 0;

        while (t < 1 && controller.Running)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].color = colorCurver.IndividuleModedColorLerpUnclamp(startColor, endColor, t);
            }

            yield return null;

            // t counts the fraction of animationTime elapsed, so animationTime 2 at 60 fps adds
            // about 0.0083 per frame.
            t += Time.deltaTime / animationTime;
        }

        // A loop cut short by Running still snaps to t = 1 and calls endAction unless Abort is
        // set.
        if (!controller.Abort)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].color = colorCurver.IndividuleModedColorLerpUnclamp(startColor, endColor, 1);
            }
            endAction();
        }
    }
}
