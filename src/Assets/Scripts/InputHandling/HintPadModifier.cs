/*
 * Glows a sequence of pad buttons as a hint, looping over the first numberOfHints entries of a
 * comma-separated index list taken from InputCommand, pausing between buttons and then between
 * cycles. The hint count is restored from the level save state and raised by HintOneUp, which
 * spends hint currency up to maxHints or offers a reward ad. A CoroutineController owns the loop:
 * a true touch-end stops it, and the all-grid-movers-ready event starts a new one if it is
 * stopped. PadSetup enables the component, which runs OnEnable and starts the loop, so input must
 * be set first.
 */
using System.Collections;
using UnityEngine;

public class HintPadModifier : BasePadModifier
{
    [SerializeField] private InputButtonsMaster pad;
    [SerializeField] private float delayBetweenButtonHighlight;
    [SerializeField] private float delayBetweenCycle;
    [SerializeField] private bool useRush;
    [SerializeField] private HintButton hintUpButton;
    [SerializeField] private int maxHints;

    private bool rushEffect;
    private int numberOfHints;
    private int[] input;
    private CoroutineController coroutineController;
    private float currentWaitTimer;
    private System.Action onceOnCycleEnd;

    public void OnEnable()
    {
        pad.touchEndEvent += Pad_touchEndEvent;
        GridMover.OnAllGridMoversReadyToStart += GridMover_OnAllGridMoversReadyToStart;
        if (coroutineController != null)
        {
            // Stopping the previous controller keeps two hint loops from running at once when the
            // component is re-enabled.
            coroutineController.Stop();
        }
        coroutineController = new CoroutineController();
        StartCoroutine(ShowHint(coroutineController));
    }

    public void OnDisable()
    {
        pad.touchEndEvent -= Pad_touchEndEvent;
        GridMover.OnAllGridMoversReadyToStart -= GridMover_OnAllGridMoversReadyToStart;
        hintUpButton.UpdateCounterText();
        RegularHintCurrency.Instance.RemoveOnCurrencyValueChangedListener(hintUpButton.UpdateCounterText);
        coroutineController.Stop();
    }

    private void GridMover_OnAllGridMoversReadyToStart()
    {
        if (!coroutineController.Running)
        {
            coroutineController = new CoroutineController();
            StartCoroutine(ShowHint(coroutineController));
        }
    }

    private void Pad_touchEndEvent(bool obj)
    {
        if (obj)
        {
            coroutineController.Stop();
        }
    }

    public override void InputCommand(string command)
    {
        string[] commandSpli = command.Split(',');
        int[] intInput = new int[commandSpli.Length];

        for (int i = 0; i < intInput.Length; i++)
        {
            // A failed parse is logged and leaves that entry at 0, so button 0 is glowed in its
            // place.
            if (!int.TryParse(commandSpli[i], out intInput[i]))
            {
                Debug.LogError(commandSpli[i] + " is an invalid HintPadModifier command");
            }
        }
        // The count is restored from the save before PadSetup enables the component, so the first
        // cycle already shows the saved number of hints.
        SetupNumberOfHints();
        PadSetup(intInput);
    }

    private void PadSetup(int[] input)
    {
        this.input = input;
        this.enabled = true;
        hintUpButton.gameObject.SetActive(true);
    }

    public void HintOneUp()
    {
        // Below maxHints a hint is bought through AdjustCurrency(-1). At the cap only a positive
        // balance is checked, so nothing is spent and the inner branch does nothing. With maxHints
        // 3, three hints shown and a balance of 0, control falls to the ad offer.
        if (numberOfHints >= maxHints ? RegularHintCurrency.Instance.CurrentValue > 0 : RegularHintCurrency.Instance.AdjustCurrency(-1))
        {
            if (numberOfHints < maxHints)
            {
                numberOfHints++;
                if (useRush)
                {
                    rushEffect = true;
                }
                GameHandler.Instance.GameState.CurrentLevelSaveState.AmountOfHintsUsed++;
                hintUpButton.LightOneMore();
                hintUpButton.UpdateCounterText();
            }         
        }
        else
        {
            if (AdsMaster.AdReady(AdsMaster.AdType.RewardAd))
            {
                // With three or more dots lit, the ad's callback makes the hint button
                // uninteractable.
                if (hintUpButton.CurrentNumberOfDots >= 3)
                {
                    AdsMaster.ShowAd(AdsMaster.AdType.RewardAd, RewardType.RegularHintReward, SetUninteractable);
                }
                else
                {
                    AdsMaster.ShowAd(AdsMaster.AdType.RewardAd, RewardType.RegularHintReward, null);
                }
            }
        }
    }

    private void SetUninteractable()
    {
        hintUpButton.interactable = false;
    }

    private void SetupNumberOfHints()
    {
        numberOfHints = GameHandler.Instance.GameState.CurrentLevelSaveState.AmountOfHintsUsed;
        hintUpButton.LoadAmountOfDots();
    }

    public override void CleanUp()
    {
        // CleanUp can run before OnEnable has ever created a controller, hence the null check.
        if (coroutineController != null)
        {
            coroutineController.StopNoEnd();
        }
        this.enabled = false;
        hintUpButton.gameObject.SetActive(false);
        hintUpButton.ResetDots();
    }


    private IEnumerator ShowHint(CoroutineController coroutineController)
    {
        while (coroutineController.Running)
        {
            // The count is also bounded by the list length: with 5 hints and 3 indices, only 3
            // buttons glow per cycle.
            for (int i = 0; i < numberOfHints && i < input.Length && coroutineController.Running; i++)
            {
                GlowButton(pad.inputButtons[input[i]]);
                yield return WaitTime.Wait(delayBetweenButtonHighlight, coroutineController);
            }
            float t = 0;
            // rushEffect, set by HintOneUp, cuts this pause short so a newly bought hint shows at
            // once. It is cleared afterwards so only one pause is skipped.
            while (t < delayBetweenCycle && coroutineController.Running && !rushEffect)
            {
                yield return null;
                t += Time.deltaTime;
            }
            rushEffect = false;
        }
    }

    private void GlowButton(InputButton button)
    {
        button.HintEffect.PlayEffect();
    }
}
