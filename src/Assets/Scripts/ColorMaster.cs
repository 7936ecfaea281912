/*
 * Hands out an eight-entry color palette in order: ColorReset rebuilds it and rewinds the
 * position, and each GetColor call returns the next entry.
 */
using UnityEngine;

public static class ColorMaster{

    static Color[] colors;
    static int colorIndex;

    public static void ColorReset()
    {
        colors = new Color[8];
        colors[0] = Color.white;
        colors[1] = new Color(0.5294118f, 0.007843138f, 0.5294118f, 1);
        colors[2] = Color.yellow;
        colors[3] = new Color(0.23529412f, 0.8f, 0.015686275f, 1);
        colors[4] = new Color(1, 0.5764706f, 1, 1);
        colors[5] = new Color(0.74509805f, 0.5058824f, 0.003921569f, 1);
        colors[6] = new Color(0.15294118f, 0.5294118f, 0.8156863f, 1);
        colors[7] = Color.black;
        colorIndex = 0;
    }

    public static Color GetColor()
    {
        // The index advances before the read, so the first call after a reset returns entry 0, and
        // a ninth call throws.
        colorIndex++;

        return colors[colorIndex-1];
    }
}
