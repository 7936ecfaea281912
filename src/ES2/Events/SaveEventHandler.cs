/*
 * Static delegate hooks for level save states being saved or loaded and for saves being nuked.
 */
using UnityEngine;

public class SaveEventHandler : MonoBehaviour
{
    public delegate void LevelSaved(LevelSaveState stateSaved);
    public static LevelSaved OnLevelSaved;

    public delegate void LevelLoaded(LevelSaveState stateLoaded);
    public static LevelLoaded OnLevelLoaded;

    public delegate void SavesNuked();
    public static SavesNuked OnSavesNuked;
}
