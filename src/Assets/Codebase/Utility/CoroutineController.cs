/*
 * Per-run stop flag for coroutines: Running stays true until Stop or StopNoEnd is called, and
 * Abort tells StopNoEnd apart from Stop.
 */
using UnityEngine;

public class CoroutineController
{
    public bool Running { get { return running && !abort; } }
    bool abort = false;
    public bool Abort { get { return abort; } }
    bool running = true;
    public void Stop() { running = false; }

    public void StopNoEnd()
    {
        abort = true;
    }
}
