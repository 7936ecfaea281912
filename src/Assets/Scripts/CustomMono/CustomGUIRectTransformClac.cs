/*
 * Measures the screen distance between two UI rects and divides it by the CanvasScaler's
 * match-width-or-height factor, giving the distance in reference-resolution units.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class CustomGUIRectTransformClac
{
    // The distance between two rects in the canvas' reference units, as the CanvasScaler scales them.
    public static float DistanceBetweenTwoRectTransfromWithUIScaler(Canvas canvas, CanvasScaler scaler, RectTransform a, RectTransform b)
    {
        float logWidth = (float)Math.Log(Screen.width / scaler.referenceResolution.x, 2);
        float logHeight = (float)Math.Log(Screen.height / scaler.referenceResolution.y, 2);
        // Lerps the log2 screen-to-reference ratios by matchWidthOrHeight, then raises 2 to the
        // result. Example: width ratio 2, height ratio 1, match 0.5 gives 2^0.5 ≈ 1.41.
        float scaleFactor = (float)Math.Pow(2, Mathf.Lerp(logWidth, logHeight, scaler.matchWidthOrHeight));
        return Vector2.Distance(ScreenPoint(canvas, a), ScreenPoint(canvas, b)) / scaleFactor;
    }

    private static Vector2 ScreenPoint(Canvas canvas, RectTransform rect)
    {
        // Without a world camera, the rect's position is used as a screen point directly.
        if (canvas.worldCamera == null)
            return rect.position;
        return canvas.worldCamera.WorldToScreenPoint(rect.position);
    }
}
