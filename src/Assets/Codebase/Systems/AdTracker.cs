/*
 * Scene singleton counting ads played, saved through SaveHandler under the TotalLevelsPlayed key
 * in the Stats file. Awake sets Instance and loads the count, defaulting to 0, so Instance is null
 * until then. Each WatchedFiveAdsAfterIncrement call adds one, saves, and reports whether the new
 * total is a multiple of five.
 */
using UnityEngine;

public class AdTracker : MonoBehaviour
{
    #region // SINGLETON PATTERN - AdTracker \\
    private static AdTracker _instance;
    public static AdTracker Instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion


    private void Awake()
    {
        _instance = this;

        _currentTotalAdsPlayed  = GetTotalLevelsPlayed();
    }

    #region // PUBLIC METHODS - AdTracker \\

    public bool WatchedFiveAdsAfterIncrement()
    {
        _currentTotalAdsPlayed++;
        SetTotalLevelsPlayed();

        // A stored 9 becomes 10 and returns true; 11 returns false.
        return _currentTotalAdsPlayed % 5 == 0;
    }

    #endregion



    #region // PRIVATE METHODS - AdTracker \\

    private int GetTotalLevelsPlayed()
    {
        return SaveHandler.Load("Stats", ".txt", "TotalLevelsPlayed", 0);
    }

    private void SetTotalLevelsPlayed()
    {
        SaveHandler.Save(_currentTotalAdsPlayed, "Stats", ".txt", "TotalLevelsPlayed");
    }

    #endregion



    #region // DATA MEMBERS - AdTracker \\

    private int                     _currentTotalAdsPlayed;
    [SerializeField] private int    _intervalToPlayAdAt = 5;

    #endregion
}
