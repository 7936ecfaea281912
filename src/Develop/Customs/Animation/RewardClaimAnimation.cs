/*
 * Plays a reward-claim effect: a run dequeues the next reward, spawns a copy of the map node
 * prefab over that reward's parent node, removes the reward, floats the copy upward and then
 * destroys it. Run state lives in fields of this ScriptableObject asset, so all users of the same
 * asset share it.
 */
using SequenceWorldMap;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "CodebasedAnimation/CustomAnimations/RewardClaim")]
public class RewardClaimAnimation : CodebasedAnimationBase
{
    public GameObject MapNodePrefab;
    public AnimationCurve LerpCurve;
    public float AnimationDuration = 3.0f;

    private MapNode _mimicNode;

    private Vector3 _startPosition;
    private Vector3 _endPosition;

    private RewardBase _currentReward;

    private Queue<RewardBase> _rewards = new Queue<RewardBase>();

    public Queue<RewardBase> Rewards { get { return _rewards; } }

    #region CodebasedAnimationBase

    public override IEnumerator RunAnimation(CoroutineController coroutineController, Transform transfrom, Action endEvent = null)
    {
        if (!coroutineController.Abort)
        {
            // Queue.Dequeue throws InvalidOperationException when the queue is empty.
            _currentReward = Rewards.Dequeue();
            _mimicNode = MimicNode(MapNodePrefab, _currentReward.ParentNode.transform);
            _mimicNode.SetStateValue(SpriteState.HasRewardUnlocked, false);
            _currentReward.RemoveReward();
            transfrom.localScale = new Vector3(0, 0, transfrom.localScale.z);


            _startPosition = _mimicNode.transform.position;
            _endPosition = _startPosition + new Vector3(0, 10, 0);
        }

        float t = 0.0f;
        while (t < 1.0f && coroutineController.Running)
        {
            _mimicNode.transform.position = Vector3.LerpUnclamped(_startPosition, _endPosition, LerpCurve.Evaluate(t));
            yield return null;
            // With AnimationDuration 3 at 60 fps, t grows about 0.0056 per frame, about 180 frames
            // in all; the final position is the one set for the last t below 1.
            t += Time.deltaTime / AnimationDuration;
        }

        if (!coroutineController.Abort)
        {
            Destroy(_mimicNode.gameObject);
            if (endEvent != null)
            {
                
                endEvent();
            }
        }
    }

    public override IEnumerator RunAnimation<T>(CoroutineController coroutineController, Transform transfrom, Action<T> endEvent, T arg)
    {
        yield return null;
    }

    #endregion

    private MapNode MimicNode(GameObject prefab, Transform transformToMimic)
    {
        return (Instantiate(prefab, transformToMimic.position, transformToMimic.rotation)
            as GameObject
            ).GetComponent<MapNode>();
    }

    public bool HasEnqeuedRewards()
    {
        // Lets callers check the queue before a run, since RunAnimation dequeues without checking.
        return _rewards.Count > 0;
    }
}
