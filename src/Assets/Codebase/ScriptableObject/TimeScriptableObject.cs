/*
 * Clock that adds deltaTime times Scale on each Update. Start resets the time to 0 and the scale
 * to 1, ResetTime zeroes only the time, and a Scale of 0 pauses the clock.
 */
using UnityEngine;

public class TimeScriptableObject : ScriptableObjectWithUpdateAndStart
{
    public float CurrentTime { get { return currentTime; } }
    public float Scale { get { return scale; } set { scale = value; } }
    private float currentTime;
    private float scale;

    public override void Start()
    {
        base.Start();
        currentTime = 0;
        scale = 1;
    }

    public override void Update()
    {
        
        currentTime += Time.deltaTime * scale;
    }

    public void ResetTime()
    {
        currentTime = 0;
    }
}
