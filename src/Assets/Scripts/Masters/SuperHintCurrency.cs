/*
 * Scene singleton counting super hints. Awake loads the saved count, defaulting to 0.
 * AdjustCurrency saves each accepted change; unlike regular hints, it raises no change event.
 */
using UnityEngine;

// The super hints the player has earned, saved between sessions.
public class SuperHintCurrency : MonoBehaviour
{
    static SuperHintCurrency _instance;
    public static SuperHintCurrency Instance
    {
        get
        {
            return _instance;
        }
    }

    private int currentValue;

    void Awake()
    {
        _instance = this;
        currentValue = SaveHandler.Load("Stats", ".txt", "SuperHintCurrency", 0);
    }

    public bool AdjustCurrency(int amount)
    {
        // A change that would make the count negative is refused and nothing is saved.
        if (currentValue + amount < 0)
            return false;
        currentValue += amount;
        SaveHandler.Save(currentValue, "Stats", ".txt", "SuperHintCurrency");
        return true;
    }
}
