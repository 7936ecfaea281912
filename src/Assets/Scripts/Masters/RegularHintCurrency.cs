/*
 * Scene singleton counting regular hints. Awake loads the saved count, or startValue when none is
 * saved. Every change goes through SetValue, which saves the new value and then notifies the
 * registered listeners.
 */
using UnityEngine;

// The hints the player can spend on levels, saved between sessions.
public class RegularHintCurrency : MonoBehaviour
{
    static RegularHintCurrency _instance;
    public static RegularHintCurrency Instance
    {
        get
        {
            return _instance;
        }
    }

    [SerializeField] private int startValue = 3;

    private int currentValue;
    private event System.Action OnCurrencyValueChanged;

    public int CurrentValue
    {
        get
        {
            return currentValue;
        }
    }

    void Awake()
    {
        _instance = this;
        currentValue = SaveHandler.Load("Stats", ".txt", "RegularHintCurrency", startValue);
    }

    /// <summary>
    /// Rejects any change that would go below zero and leaves the value and the save untouched.
    /// Example: 1 plus -2 returns false.
    /// </summary>
    public bool AdjustCurrency(int amount)
    {
        if (currentValue + amount < 0)
            return false;
        SetValue(currentValue + amount);
        return true;
    }

    public void ResetValue()
    {
        // A reset saves and notifies exactly like any other change.
        SetValue(startValue);
    }

    private void SetValue(int value)
    {
        currentValue = value;
        SaveHandler.Save(currentValue, "Stats", ".txt", "RegularHintCurrency");
        if (OnCurrencyValueChanged != null)
            OnCurrencyValueChanged();
    }

    public void AddOnCurrencyValueChangedListener(System.Action listener)
    {
        OnCurrencyValueChanged += listener;
    }

    public void RemoveOnCurrencyValueChangedListener(System.Action listener)
    {
        OnCurrencyValueChanged -= listener;
    }
}
