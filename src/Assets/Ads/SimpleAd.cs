/*
 * Polls every frame until the start-level ad is ready, then shows it with a regular hint reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleAd : MonoBehaviour
{
    IEnumerator Start()
    {
        while (!AdsMaster.AdReady(AdsMaster.AdType.StartLevelAd))
        {
            yield return null;
        }
        AdsMaster.ShowAd(AdsMaster.AdType.StartLevelAd, RewardType.RegularHintReward);
    }
}
