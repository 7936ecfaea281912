/*
 * Five sprite states; Locked, listed first, is the default value.
 */
namespace SequenceWorldMap
{
    public enum SpriteState
    {
        Locked,
        Unlocked,
        Completed,
        HasRewardLocked,
        HasRewardUnlocked
    }
}
