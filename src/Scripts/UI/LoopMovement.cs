/*
 * Moves this object in a repeating loop between the start and offSet positions, taking loopTime
 * seconds per cycle, with an AnimationCurve shaping its progress.
 */
using UnityEngine;

public class LoopMovement : MonoBehaviour
{
    [SerializeField]
    private float loopTime;
    [SerializeField]
    private RectTransform start;
    [SerializeField]
    private RectTransform offSet;
    [SerializeField]
    private AnimationCurve curve;
      
    private Transform _transfrom;
    private float t;

    void Awake()
    {
        _transfrom = transform;
    }

    void Update()
    {
        // Advances by the fraction of a cycle that passed this frame: with loopTime 2 and a frame
        // of 0.5 s, t grows by 0.25.
        t += Time.deltaTime/loopTime;
        t = t % 1;
        // LerpUnclamped lets curve values outside 0..1 move the object past start or offSet.
        _transfrom.position = Vector3.LerpUnclamped(start.position, offSet.position, curve.Evaluate(t));
        
            
    }

}
