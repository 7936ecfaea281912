/*
 * Plays queued unlock animations on the world map. Locks are enqueued first, then the coroutine
 * pans the MapSwiper transform to each lock's parent node, unlocks it, waits for that node's build
 * animation, and finally pans back to where it started. Pans ease along the movement curve over
 * the transition time and keep the current z. The coroutine controller's Running and Abort flags
 * can cut the sequence short, and endAction runs only when not aborted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldUnlockAnimation : ScriptableObject
{
    [SerializeField]
    private float _transitionTime;
    [SerializeField]
    private AnimationCurve _movementCurve;

    private Transform _camTransform;
    private Vector3 _animationStartPosition;
    private Vector3 _camStartPosition;
    private Vector3 _destination;
    private Vector3 _newPos;

    private Queue<SequenceWorldMap.LockSpecific> _lockQueue = new Queue<SequenceWorldMap.LockSpecific>();
    private SequenceWorldMap.LockSpecific _nodeLock;
    private SequenceWorldMap.MapNode _parentNode;

    public bool HasQueuedLocks()
    {
        return _lockQueue.Count > 0;
    }

    public void EnqueueLock(SequenceWorldMap.LockSpecific nodeLock)
    {
        _lockQueue.Enqueue(nodeLock);
    }

    public IEnumerator UnlockAnimationCoroutine(CoroutineController coroutineController, System.Action endAction)
    {
        yield return null; //wait a frame to set the cameraparent
        if (!coroutineController.Abort)
        {
            _camTransform = MapSwiper.Instance.transform;
            _animationStartPosition = _camTransform.position;
        }
        while (_lockQueue.Count > 0 && coroutineController.Running)
        {
            _nodeLock = _lockQueue.Dequeue();
            _camStartPosition = _camTransform.position;
            _destination = _nodeLock.ParentNode.transform.position;
            // t grows by frame time over transition time, so a 0.5 s transition at 60 fps takes
            // about 30 frames.
            for (float t = 0; t < 1f && coroutineController.Running; t += Time.deltaTime / _transitionTime)
            {
                _newPos = Vector3.Lerp(_camStartPosition, _destination, _movementCurve.Evaluate(t));
                _camTransform.position = new Vector3(_newPos.x, _newPos.y, _camTransform.position.z);
                yield return null;
            }

            _parentNode = _nodeLock.ParentNode;
            // The unlock happens once the camera has arrived, before the build animation plays.
            _nodeLock.Unlock();
            
            // Yielding the build animation's coroutine makes the next pan wait for it; the idle
            // animation starts through the callback.
            yield return _parentNode.BuildAnimation.RunAnimation(coroutineController, _parentNode.transform, () => _parentNode.StartIdleAnimation());
        }
        if (!coroutineController.Abort)
        {
            _destination = _animationStartPosition;
            _camStartPosition = _camTransform.position;
        }
        for (float t = 0; t < 1f && coroutineController.Running; t += Time.deltaTime / _transitionTime)
        {
            _newPos = Vector3.Lerp(_camStartPosition, _destination, _movementCurve.Evaluate(t));
            _camTransform.position = new Vector3(_newPos.x, _newPos.y, _camTransform.position.z);
            yield return null;
        }
        if(!coroutineController.Abort && endAction != null)
        {
            endAction();
        }
    }
}
