/*
 * Makes a node pulse: while the controller runs, its scale swings between the scale it had at
 * start and that scale multiplied per axis by _sizeMultipliers, with the target's z fixed at 1.
 */
using SequenceWorldMap;
using System;
using System.Collections;
using UnityEngine;

public class UnlockedNodeIdleAnimation : CodebasedAnimationBase
{
    [SerializeField]
    private Vector2 _sizeMultipliers;

    [SerializeField]
    private float _speedMultiplier = 1;

    public override IEnumerator RunAnimation(CoroutineController coroutineController, Transform transfrom, Action endEvent = null)
    {
        Vector3 targetSize = new Vector3(_sizeMultipliers.x * transfrom.localScale.x, _sizeMultipliers.y * transfrom.localScale.y, 1);
        Vector3 startSize = transfrom.localScale;
        
        while (coroutineController.Running)
        {
            // PingPong gives a triangle wave; with _speedMultiplier 1 the scale reaches the target
            // every odd second and returns to start every even second.
            transfrom.localScale = Vector3.Lerp(startSize, targetSize, Mathf.PingPong(Time.time * _speedMultiplier, 1));
            yield return null;
        }
    }

    public override IEnumerator RunAnimation<T>(CoroutineController coroutineController, Transform transfrom, Action<T> endEvent, T arg)
    {
        yield return null;
    }
}
