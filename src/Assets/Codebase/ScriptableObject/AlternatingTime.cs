/*
 * Moves T back and forth between 0 and 1, taking loopTime seconds each way; Start resets it to 0,
 * rising, and loopTime must be nonzero.
 */
using UnityEngine;

public class AlternatingTime : ScriptableObjectWithUpdateAndStart
{
    public float T
    {
        get { return t; }
    }
    [SerializeField]
    private float loopTime;
    private float t;
    private float mod;

    public override void Start()
    {
        base.Start();
        t = 0;
        mod = 1;
    }

    public override void Update()
    {
        t += mod * Time.deltaTime / loopTime;
        // T can overshoot before turning: loopTime 1, t 0.95 and deltaTime 0.1 give 1.05.
        if (mod > 0 && t >= 1)
        {
            mod = -1;
        }
        else if (t <= 0)
        {
            mod = 1;
        }
    }
}
