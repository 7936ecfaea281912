/*
 * Stores the playable screen's world-space corners and size; only the first call to Set takes
 * effect, and later calls return unchanged.
 */
using UnityEngine;

public static class GameWorldScreen
{
    public static Vector2 TopRightCorner { get; private set; }
    public static Vector2 BottomLeftCorner { get; private set; }
    public static Vector2 Dimensions { get; private set; }

    private static bool _hasBeenSet = false;
    public static void Set(Vector2 topRightCorner, Vector2 bottomLeftCorner)
    {
        if (_hasBeenSet)
            return;

        _hasBeenSet = true;

        TopRightCorner = topRightCorner;
        BottomLeftCorner = bottomLeftCorner;
        // For corners (10,6) and (-10,-6) this gives (20,12).
        Dimensions = new Vector2((TopRightCorner - BottomLeftCorner).x, (TopRightCorner - BottomLeftCorner).y);
    }
}
