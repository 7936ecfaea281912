/*
 * Shows queued rewards one at a time. Callers enqueue rewards, DisplayReward dequeues and shows
 * the oldest, and each time the reward UI closes, the next reward is shown if any remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardHandler : MonoBehaviour
{
    static RewardHandler _instance;
    public static RewardHandler Instance
    {
        get
        {
            return _instance;
        }
    }

    RewardBase _currentReward;
    Queue<RewardBase> _unclaimedRewards = new Queue<RewardBase>();

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        UIHandler.Instance.uIEvents.AddOnRewardClosedListener(CheckForMoreRewards);
    }

    public void EnqueueReward(RewardBase reward)
    {
        _unclaimedRewards.Enqueue(reward);
    }

    public bool HasUnclaimedRewards()
    {
        return _unclaimedRewards.Count > 0;
    }

    void CheckForMoreRewards()
    {
        if (HasUnclaimedRewards())
        {
            DisplayReward();
        }
    }

    public void DisplayReward()
    {
        // Dequeue throws on an empty queue, so outside callers should check HasUnclaimedRewards
        // first.
        _currentReward = _unclaimedRewards.Dequeue();
        _currentReward.DisplayReward();
    }
}
