/*
 * Darkens a UI Image after a touch that involved movement, and snaps it back to its start color
 * when a new touch begins. Touch-start is subscribed from Awake to OnDestroy, so it restores the
 * color even while the component is disabled. Touch-end is handled only while enabled. Each fade
 * runs under its own CoroutineController, which the next touch stops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour
{
    [SerializeField]
    InputButtonsMaster buttonMaster;
    Image guiImage;

    [SerializeField]
    float fadeTime;
    [SerializeField]
    Color startColor;
    [SerializeField, Range(0f,1f)]
    float colorProcMod;
    [SerializeField]
    AnimationCurve fadeCurve;

    CoroutineController fadeController = new CoroutineController();

    public void Awake()
    {
        buttonMaster.touchStartEvent += ButtonMaster_touchStartEvent;
        guiImage = GetComponent<Image>();
    }

    void OnDestroy()
    {
        buttonMaster.touchStartEvent -= ButtonMaster_touchStartEvent;
    }

    void ButtonMaster_touchStartEvent()
    {
        guiImage.color = startColor;
        fadeController.StopNoEnd();
    }

    public void OnEnable()
    {
        buttonMaster.touchEndEvent += ButtonMaster_touchEndEvent;
    }

    public void OnDisable()
    {
        buttonMaster.touchEndEvent -= ButtonMaster_touchEndEvent;
    }

    void ButtonMaster_touchEndEvent(bool movementStartede)
    {
        if (movementStartede)
        {
            fadeController.Stop();
            fadeController = new CoroutineController();
            StartCoroutine(FadeCoroutine(fadeController));
        }
    }

    IEnumerator FadeCoroutine(CoroutineController coroutineController)
    {
        // Example: startColor (1, 0.8, 0.6, 1) with colorProcMod 0.5 gives (0.5, 0.4, 0.3, 1);
        // alpha is kept unchanged.
        Color endColor = new Color(startColor.r * colorProcMod, startColor.g * colorProcMod, startColor.b * colorProcMod, startColor.a);
        yield return null;

        float t = 0f;
        while (t < 1f && coroutineController.Running)
        {
            // LerpUnclamped lets curve values outside 0 to 1 push the color past either end.
            guiImage.color = Color.LerpUnclamped(startColor, endColor, fadeCurve.Evaluate(t));

            yield return null;
            // With fadeTime 0.5 at 60 fps, t grows by about 0.033 per frame, so the fade lasts
            // about 30 frames.
            t += Time.deltaTime / fadeTime;

        }

        // The final color is forced only when the controller was not aborted, so an aborted fade
        // keeps whatever color it last reached.
        if (coroutineController.Abort == false)
        {
            guiImage.color = endColor;
        }
    }
}
