/*
 * Disables the attached Button once a level is won and re-enables it whenever the level index
 * changes. It subscribes to GameHandler's static events in Awake and unsubscribes in OnDestroy so
 * no handler outlives the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class NonInteractableWin : MonoBehaviour
{
    protected Button button;
    public void Awake()
    {
        button = GetComponent<Button>();
        GameHandler.OnLevelWon += GameHandler_OnLevelWon;
        GameHandler.OnLevelIndexChanged += GameHandler_OnLevelIndexChanged;
    }

    private void OnDestroy()
    {
        GameHandler.OnLevelWon -= GameHandler_OnLevelWon;
        GameHandler.OnLevelIndexChanged -= GameHandler_OnLevelIndexChanged;
    }

    protected virtual void GameHandler_OnLevelIndexChanged(int newLevel)
    {
        button.interactable = true;
    }

    protected virtual void GameHandler_OnLevelWon()
    {
        button.interactable = false;
    }
}
