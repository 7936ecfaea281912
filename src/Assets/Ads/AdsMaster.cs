/*
 * Static wrapper around Unity Ads. It checks readiness and shows either the rewarded placement or
 * the start-level placement, then turns the result into game effects. ShowAd mutes all sound and
 * stores the reward type and the callback in static fields. Unity Ads later calls HandleAdResult,
 * which grants the stored reward on a finished view, reports a failure to the UI, restores sound
 * and runs the callback. Only one reward and one callback are stored, so a second ShowAd before
 * the first result arrives replaces both.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public static class AdsMaster
{    
    public delegate void AdWatched();
    public enum AdType                  { RewardAd, StartLevelAd}; // add new AdTypes Here!

    #region // PUBLIC METHODS - AdsMaster \\

    // generic methods to act as entry point for all ad types
    public static bool AdReady(AdType typeOfAd)
    {
        // Any value other than RewardAd checks the start-level placement.
        if (typeOfAd == AdType.RewardAd)
            return Advertisement.IsReady(unityZoneIdRewardAd);
        else
            return Advertisement.IsReady(unityZoneIdStartLeveAd);
    }

    public static void Initialise()
    {
        
    }

    public static void RequestAd(AdType typeOfAd)
    {
       
    }

    public static void ShowAd(AdType typeOfAd,RewardType typeOfReward, AdWatched callback = null)
    {
        SoundHandler.Instance.MuteAllSounds(true);
        lastShownAdReward   = typeOfReward;
        _adWatchedCallback  = callback;
        var options = new ShowOptions { resultCallback = HandleAdResult };
        
        switch (typeOfAd)
        {
            case AdType.RewardAd: 
                Advertisement.Show(unityZoneIdRewardAd, options);
                break;
            case AdType.StartLevelAd:
                Advertisement.Show(unityZoneIdStartLeveAd, options);
                break;
            // add new video ad types here
        }
    }

    #endregion



    #region // HANDLERS - AdsMaster \\

    // specific handlers per type id
    static void HandleAdResult(ShowResult result)
    {
        // A skipped view gives no reward, but the sound restore and the callback below still run
        // for every result.
        switch (result)
        {
            case ShowResult.Finished:
                HandleAdReward(lastShownAdReward);
                break;
            case ShowResult.Skipped:
                // do nothing noob
                break;
            case ShowResult.Failed:
                UIHandler.Instance.uIEvents.RewardsFailed();
                break;
            default:
                break;
        }

        // Sound comes back only if the player had not muted it, so the ad's mute does not override
        // the player's setting.
        if (!SoundHandler.Instance.MutedByUser)
        {
            SoundHandler.Instance.MuteAllSounds(false);
        }

        // The callback runs after finished, skipped and failed results alike.
        if (_adWatchedCallback != null)
            _adWatchedCallback();
    }

    /// <summary>
    /// Each reward is claimed, queued in RewardHandler and displayed at once; RewardType.None
    /// grants nothing.
    /// </summary>
    static void HandleAdReward(RewardType reward)
    {
        switch (reward)
        {
            case RewardType.SuperHintReward:
                var reward1 = new SuperHintReward();
                reward1.Claim();
                RewardHandler.Instance.EnqueueReward(reward1);
                RewardHandler.Instance.DisplayReward();
                break;

            case RewardType.RegularHintReward:
                var reward2 = new RegularHintReward();
                reward2.Claim();
                RewardHandler.Instance.EnqueueReward(reward2);
                RewardHandler.Instance.DisplayReward();
                break;
            case RewardType.None:
                break;
        }
    }

    #endregion



    #region // DATA MEMBERS - AdsMaster \\

    static string   appIdWindows;
    static string   adUnitIdWindows;
    static string   unityZoneIdRewardAd             = "rewardedVideo";
    static string   unityZoneIdStartLeveAd          =  "video";

    private static  RewardType lastShownAdReward;
    private static  AdWatched _adWatchedCallback    = null;

    #endregion
}
