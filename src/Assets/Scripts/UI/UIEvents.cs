/*
 * Button handlers that ask UIHandler to show a named canvas; the three navigation handlers also
 * play the button sound and set what the back button does. The static acceptInput flag, shared by
 * every instance, gates Back. A separate per-instance event tells other code that a reward window
 * has closed, once something calls CallOnRewardClosed.
 */
using UnityEngine;

public class UIEvents : MonoBehaviour
{
    public delegate void RewardClosed();
    public static bool acceptInput = true;

    private event RewardClosed OnAdClosed;



    #region button function
    public void MainMenuWindow()
    {
        // Clearing the back action makes Back do nothing while the main menu is shown.
        UIHandler.Instance.BackButtonAction = null;
        SoundHandler.Instance.PlayGenericButtonPressSound();
        UIHandler.Instance.ActivateCanvas("MainMenuWindow", WindowPoint.OrignalPosition, WindowPoint.Middle, false);
    }

    public void CreditWindow()
    {
        // Back from the credits window returns to the main menu.
        UIHandler.Instance.BackButtonAction = MainMenuWindow;
        SoundHandler.Instance.PlayGenericButtonPressSound();
        UIHandler.Instance.ActivateCanvas("CreditsWindow", WindowPoint.OrignalPosition, WindowPoint.Middle, false);

    }

    public void MapWindow()
    {
        UIHandler.Instance.BackButtonAction = MainMenuWindow;
        SoundHandler.Instance.PlayGenericButtonPressSound();
        UIHandler.Instance.ActivateCanvas("MapWindow", WindowPoint.OrignalPosition, WindowPoint.Middle, false);
    }

    public void SuperHintReward()
    {
        UIHandler.Instance.ActivateCanvas("SuperHintRewardWindow", WindowPoint.Left, WindowPoint.Middle, true);
    }

    public void RegularHintReward()
    {
        UIHandler.Instance.ActivateCanvas("RegularHintRewardWindow", WindowPoint.Left, WindowPoint.Middle, true);
    }


    public void RewardsFailed()
    {
        UIHandler.Instance.ActivateCanvas("FailedToGetAd", WindowPoint.Left, WindowPoint.Right, true);
    }

    public void Back()
    {
        // Nothing happens when input is blocked or no back action is set.
        if (acceptInput && UIHandler.Instance.BackButtonAction != null)
            UIHandler.Instance.BackButtonAction();
    }
    #endregion

    #region OnRewardClosed functions
    public void AddOnRewardClosedListener(RewardClosed listener)
    {
        OnAdClosed += listener;
    }
    public void RemoveOnRewardClosedListener(RewardClosed listener)
    {
        OnAdClosed -= listener;
    }

    public void CallOnRewardClosed()
    {
        if (OnAdClosed != null)
            OnAdClosed();
    }
    #endregion
}
