/*
 * Serializable record of the last level played; both indices default to -1 when none are given.
 */
using System;

[Serializable]
public class PreviousLevelPlayed
{
    public int WorldIndex = -1;
    public int LevelIndex = -1;

    public PreviousLevelPlayed()
    {
    }

    public PreviousLevelPlayed(int worldIndex, int levelIndex)
    {
        WorldIndex = worldIndex;
        LevelIndex = levelIndex;
    }
}
