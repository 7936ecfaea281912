using UnityEngine;

// Keeps the navigator of the player that was spawned last.
public class SuperHintHandler : MonoBehaviour
{
    static SuperHintHandler _instance;
    public static SuperHintHandler Instance
    {
        get
        {
            return _instance;
        }
    }

    private Navigator navigator;

    void Awake()
    {
        _instance = this;
    }

    public void SetNavigatorInstance(Navigator navigator)
    {
        this.navigator = navigator;
    }
}
