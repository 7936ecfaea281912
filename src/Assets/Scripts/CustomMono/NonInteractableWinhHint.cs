/*
 * Changes the disabled colour of the inherited button: allHintUsedColor after a level change and
 * winColor on a win. The colour is set after the base handler for a level change and before it for
 * a win.
 */
using UnityEngine;
using UnityEngine.UI;

public class NonInteractableWinhHint : NonInteractableWin
{
    [SerializeField]
    private Color allHintUsedColor;
    [SerializeField]
    private Color winColor;

    protected override void GameHandler_OnLevelIndexChanged(int newLevel)
    {
        base.GameHandler_OnLevelIndexChanged(newLevel);
        ColorBlock cb = button.colors;
        cb.disabledColor = allHintUsedColor;
        button.colors = cb;
    }
    protected override void GameHandler_OnLevelWon()
    {
        ColorBlock cb = button.colors;
        cb.disabledColor = winColor;
        button.colors = cb;
        base.GameHandler_OnLevelWon();
    }
}
