using UnityEngine;
using System.Collections.Generic;

public class AnalyticsTracker : MonoBehaviour
{
    #region // SINGLETON PATTERN - AnalyticsTracker \\

    private static AnalyticsTracker _instance;
    public static AnalyticsTracker Instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion



    #region // PRIVATE METHODS - AnalyticsTracker \\

    /// <summary>
    /// Resetting after subscribing leaves the level index at -1, so the first level start always
    /// starts the timer.
    /// </summary>
    private void Awake()
    {
        _instance = this;

        Subscribe();
        ReadyTrackingForNewLevel();
    }

    private void Subscribe()
    {
        GameEventHandler.OnLevelStart   += OnLevelStart;
        GameEventHandler.OnLevelEnd     += OnLevelEnd;
        GameEventHandler.OnLevelComplete+= OnLevelComplete;
        GameEventHandler.OnPlayerRetry  += OnPlayerRetry;
        GameEventHandler.OnPlayerDie    += OnPlayerDie;
    }

    private void OnDestroy()
    {
        GameEventHandler.OnLevelStart   -= OnLevelStart;
        GameEventHandler.OnLevelEnd     -= OnLevelEnd;
        GameEventHandler.OnLevelComplete-= OnLevelComplete;
        GameEventHandler.OnPlayerRetry  -= OnPlayerRetry;
        GameEventHandler.OnPlayerDie    -= OnPlayerDie;
    }

    /// <summary>
    /// Repeated starts of the same level index are ignored, so a retry keeps the original start
    /// time and counters.
    /// </summary>
    private void OnLevelStart(int levelIndex)
    {

        // called when a new level is played
        // starts the timer the very first time the level is started
        // (i.e: when the player presses Retry, the timer is NOT start, it keep counting
        // from the very beginning of the level)

        if(_levelIndex == levelIndex) // same level being played
        {           
            return;
        }
        
        // new level being played (so reset tracking and start timer)
        _levelIndex         = levelIndex;
        _levelElapsedTime   = 0;
        _levelStartTime     = Time.time;

        _levelTotalDeaths   = 0;
        _levelTotalRetries  = 0;
    }

    private void OnLevelEnd(int levelIndex)
    {
        // called when player finish the level (or close the level with X)

        _levelElapsedTime = Time.time - _levelStartTime;

        // Elapsed time is capped at TIME_LIMIT seconds. For example, 500 s becomes 420 s and the
        // level is flagged as over the limit.
        if (_levelElapsedTime > TIME_LIMIT)
        {
            _levelElapsedTime       = TIME_LIMIT; // forces the time to the time limit
            _passedTimeLimit        = true;
        }

        Post();
        ReadyTrackingForNewLevel();
    }

    private void OnLevelComplete(int levelIndex)
    {
        // called when player finish the level successfully

        _levelElapsedTime = Time.time - _levelStartTime;

        if (_levelElapsedTime > TIME_LIMIT)
        {
            _levelElapsedTime       = TIME_LIMIT; // forces the time to the time limit
            _passedTimeLimit        = true;
        }

        // Set after the clamp so the posted data carries both the completion flag and any
        // over-limit flag.
        _didComplete = true;

        // Post must run before the reset, since the reset clears every value being posted.
        Post();
        ReadyTrackingForNewLevel();
    }

    private void OnPlayerRetry(int levelIndex)
    {
        // called when player press Retry

        _levelTotalRetries++;
    }

    private void OnPlayerDie(int levelIndex)
    {
        // called when player dies

        _levelTotalDeaths++;
    }

    private void Post()
    {
        // A new dictionary is built on each post, holding a snapshot of the current level's
        // values.
        _postDictionary = new Dictionary<string, System.Object>()
        {
            { "Level Elapsed Time",     _levelElapsedTime           },
            { "Passed Time Limit?",     _passedTimeLimit            },
            { "Total Death",            _levelTotalDeaths           },
            { "Total Retries",          _levelTotalRetries          },
            { "Did Complete?",          _didComplete                },
            { "Version",                VERSION                     }

        };
    }

    private void ReadyTrackingForNewLevel()
    {
        // -1 is never a real level index, so the next start of any level, even the same one,
        // begins fresh tracking.
        _levelIndex         = -1;
        _levelElapsedTime   = 0;
        _levelStartTime     = 0;

        _levelTotalDeaths   = 0;
        _levelTotalRetries  = 0;

        _didComplete        = false;
        _passedTimeLimit    = false;
    }

    #endregion



    #region // DATA MEMBERS - AnalyticsTracker \\

    private int                             _levelTotalDeaths;
    private int                             _levelTotalRetries;
    private float                           _levelStartTime;
    private float                           _levelElapsedTime;
    private bool                            _passedTimeLimit;
    private bool                            _didComplete;
    private Dictionary<string, System.Object> _postDictionary;
    private int                             _levelIndex     = -1;
    private readonly float                  TIME_LIMIT      = 420f;
    private readonly string                 VERSION         = "1.2.0.1";

    #endregion
}
