/// <summary>
/// The kinds of reward a map node can give, or none.
/// </summary>
public enum RewardType
{
    None,
    SuperHintReward,
    RegularHintReward
}
