/*
 * Fades the load screen's images and text from startAlpha toward endAlpha, following a curve over
 * animationTime seconds, then destroys the whole object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadScreenFadeOut : MonoBehaviour {
    [SerializeField]
    private AnimationCurve alphaColorCurve;
    [SerializeField]
    private float animationTime;
    [SerializeField]
    private Image[] images;
    [SerializeField]
    private Text text;
    [SerializeField]
    private float startAlpha;
    [SerializeField]
    private float endAlpha;

    /// <summary>
    /// Started once in Start. If the controller stops running, the loop ends early and the object
    /// is still destroyed.
    /// </summary>
    private CoroutineController coroutineController = new CoroutineController();

    // Use this for initialization
    void Start() {
        StartCoroutine(FadeOutAnimation(coroutineController));
    }

    private IEnumerator FadeOutAnimation(CoroutineController controller)
    {
        float t = 0;

        while (t < 1 && coroutineController.Running)
        {
            for (int i = 0; i < images.Length; i++)
            {
                Color c = images[i].color;
                float mod = alphaColorCurve.Evaluate(t);
                // For example, startAlpha 1, endAlpha 0 and a curve value of 0.25 give an alpha of
                // 0.75.
                c.a = (1 - mod) * startAlpha + mod * endAlpha;
                images[i].color = c;
            }

            Color col = text.color;
            float mod2 = alphaColorCurve.Evaluate(t);
            col.a = (1 - mod2) * startAlpha + mod2 * endAlpha;
            text.color = col;

            yield return null;

            // Progress is added after the frame is shown. With animationTime 2 and 0.02-second
            // frames, t grows by 0.01 per frame, so the fade takes about 100 frames, and the last
            // alpha drawn is for t just below 1.
            t += Time.deltaTime / animationTime;
        }

        Destroy(this.gameObject);
    }
}
