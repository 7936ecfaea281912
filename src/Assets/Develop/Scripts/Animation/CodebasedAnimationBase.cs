/*
 * Abstract ScriptableObject base for coroutine animations that drive a transform under a
 * CoroutineController.
 */
using System;
using System.Collections;
using UnityEngine;


public abstract class CodebasedAnimationBase : ScriptableObject
{
    public abstract IEnumerator RunAnimation(CoroutineController coroutineController, Transform transfrom, Action endEvent = null);
    public abstract IEnumerator RunAnimation<T>(CoroutineController coroutineController, Transform transfrom, Action<T> endEvent, T arg);

    public virtual IEnumerator RunAnimationActionEachFrame(CoroutineController coroutineController, Transform transfrom, Action<float> actionEachFrame)
    {
        // Forwards to the generic overload with T as float and arg 1.0f, so actionEachFrame runs
        // only when an override calls endEvent, which ScaleAnimation does once at the end.
        return RunAnimation(coroutineController, transfrom, actionEachFrame, 1.0f);
    }
}
