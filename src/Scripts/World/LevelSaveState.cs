/*
 * Saved progress of one level, as stored by World under the tag level_<index>. The empty
 * constructor serves deserializers, and World builds the default, unplayed state with the full one
 * as (index, false, 0, false, false, false).
 */
using System;

[Serializable]
public class LevelSaveState
{
    public int LevelIndex;
    public bool Completed;
    public int AmountOfHintsUsed;
    public bool PreviouslyCompleted;
    public bool UsedSuperHint;
    public bool HasUnclaimedReward;

    public LevelSaveState()
    {
    }

    public LevelSaveState(int levelIndex, bool completed, int amountOfHintsUsed, bool previouslyCompleted, bool usedSuperHint, bool hasUnclaimedReward)
    {
        LevelIndex = levelIndex;
        Completed = completed;
        AmountOfHintsUsed = amountOfHintsUsed;
        PreviouslyCompleted = previouslyCompleted;
        UsedSuperHint = usedSuperHint;
        HasUnclaimedReward = hasUnclaimedReward;
    }
}
