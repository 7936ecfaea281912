/// <summary>
/// Rewards tied to world map nodes. RewardBase keeps the parent node, and removal swaps in a
/// NoReward that does nothing. SuperHintReward records at Setup whether its level had an unclaimed
/// reward. Once the node is completed, it claims and queues itself only if that was so, then
/// removes itself. RegularHintReward refills hints when claimed.
/// </summary>
public abstract class RewardBase : INodeReward
{
    protected SequenceWorldMap.MapNode _parentNode;

    public SequenceWorldMap.MapNode ParentNode { get => _parentNode; }

    public abstract void Claim();

    public abstract void DisplayReward();

    public abstract void Setup();

    public abstract void UpdateReward();

    public virtual void RemoveReward()
    {
        _parentNode.SetReward(new NoReward());
        // The replacement gets the same parent, so the node's new reward still has a node.
        _parentNode.Reward.SetParentNode(_parentNode);
    }

    public void SetParentNode(SequenceWorldMap.MapNode parentNode)
    {
        _parentNode = parentNode;
    }
}

public class NoReward : RewardBase
{
    public override void Claim()
    {

    }

    public override void DisplayReward()
    {

    }

    public override void Setup()
    {

    }

    public override void UpdateReward()
    {

    }
}

public class SuperHintReward : RewardBase
{
    private bool _startUnClaimed;

    public override void Setup()
    {
        _startUnClaimed = ParentNode.LevelState.HasUnclaimedReward;
    }

    public override void Claim()
    {
        SuperHintCurrency.Instance.AdjustCurrency(1);
        ParentNode.LevelState.HasUnclaimedReward = false;
        ParentNode.ParentMap.ParentWorld.SaveLevelSaveState(ParentNode.LevelState, true);
    }

    public override void DisplayReward()
    {
        UIHandler.Instance.uIEvents.SuperHintReward();
    }

    public override void UpdateReward()
    {
        if (ParentNode.IsCompleted)
        {
            // The flag from Setup is used because Claim clears the saved flag.
            if (_startUnClaimed)
            {
                Claim();
                RewardHandler.Instance.EnqueueReward(this);
            }
            RemoveReward();
        }
    }
}

public class RegularHintReward : RewardBase
{
    public override void Claim()
    {
        HintHandler.Instance.RefillHint();
    }

    public override void DisplayReward()
    {
        UIHandler.Instance.uIEvents.RegularHintReward();
    }

    public override void Setup()
    {

    }

    public override void UpdateReward()
    {

    }
}
