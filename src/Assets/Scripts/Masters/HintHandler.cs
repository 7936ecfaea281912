/*
 * Keeps the hint button's counter text in step with the regular hint currency, refreshing it when
 * a level initializes, when the currency value changes, and after a refill resets the currency.
 */
using UnityEngine;

public class HintHandler : MonoBehaviour
{
    static HintHandler _instance;
    public static HintHandler Instance
    {
        get
        {
            return _instance;
        }
    }

    public HintButton HintButtonScript;

    void Awake()
    {
        // Overwrites any earlier instance, so Instance returns whichever handler awakened last.
        _instance = this;
    }

	void OnEnable () 
    {
        GameEventHandler.OnLevelInitialized += UpdateCounterText;

        RegularHintCurrency.Instance.AddOnCurrencyValueChangedListener(HintButtonScript.UpdateCounterText);
	}

    void OnDisable()
    {
        // Undoes both subscriptions made in OnEnable, so a disabled handler gets no refresh calls.
        GameEventHandler.OnLevelInitialized -= UpdateCounterText;

        RegularHintCurrency.Instance.RemoveOnCurrencyValueChangedListener(HintButtonScript.UpdateCounterText);
    }

    void UpdateCounterText(int levelIndex)
    {
        HintButtonScript.UpdateCounterText();
    }

    public void RefillHint()
    {
        RegularHintCurrency.Instance.ResetValue();
        HintButtonScript.UpdateCounterText();
    }
}
