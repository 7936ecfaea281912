/*
 * Static delegate fields for level lifecycle and player events, each passed the level index.
 * Subscribers attach with +=. A field stays null until something subscribes, so raising an event
 * needs a null check.
 */
using UnityEngine;

public class GameEventHandler : MonoBehaviour
{
    //The int represents the level index

    public delegate void LevelInitialized(int levelIndex);
    public static LevelInitialized OnLevelInitialized;

    public delegate void LevelStart(int levelIndex);
    public static LevelStart OnLevelStart;

    public delegate void LevelEnd(int levelIndex);
    public static LevelEnd OnLevelEnd;

    public delegate void LevelWon(int levelIndex);
    public static LevelWon OnLevelComplete;

    public delegate void HintUsed(int levelIndex);
    public static HintUsed OnHintUsed;

    public delegate void PlayerDie(int levelIndex);
    public static PlayerDie OnPlayerDie;

    public delegate void PlayerRetry(int levelIndex);
    public static PlayerRetry OnPlayerRetry;
}
