/*
 * Moves a sprite across a graph of nodes and edges by following a looping list of MoveActions,
 * with the per-frame motion handed to the current edge's update module. SetStartUp places it on a
 * node, resets its state and plays a spawn animation. StartMovement then stores the actions,
 * enters the start node and starts the navigator. SetEdge and UpOneMoveAction advance it edge by
 * edge and action by action. Lose, LoseOutOfBounds and Win stop the per-frame update and run an
 * animation coroutine that ends by destroying the object. Each kind of animation has its own
 * CoroutineController, and a static registry tracks every live mover for cloning and overlap
 * checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Serialization;
using UnityEngine;

public class GridMover : MonoBehaviour
{
    #region variables and properties
    public static bool AGridIsMoveing;

    public TimedTrailRenderer trail;

    [Header("Movement"), FormerlySerializedAs("BaseLerpTime")]
    public float baseLerpTime = 1f;
    [Header("Out Of Bounds")]
    public float distanceOutBounds;
    public float timeToGetOutOfBounds;
    public AnimationCurve outOfBoundsMovementCurve;

    [Header("Death"), FormerlySerializedAs("DeathPreResetWaitTime")]
    public float deathPreResetWaitTime = 1f;

    [Header("Spawn")]
    public float spawnTime;
    public Color startColor;
    public Color endColor;
    public AnimationCurve spawnColorCurve;
    public ParticleSystem spawnParticle;
    public AnimationCurve spawnScaleCurve;
    public Vector3 startSpawnScale;
    public Vector3 endSpawnScale;

    [Header("Win")]
    public AnimationCurve winScaleCurve;
    public Vector3 startWinScale;
    public Vector3 endWinScale;
    public float winTime;

    [Serializable]
    public delegate IEnumerator coroutineGeneric(CoroutineController coroutineController);

    [FormerlySerializedAs("Particles")]
    public ParticleSystem deathParticles;

    [Header("Clone")]
    public Vector3 cloneStartScale;
    public GameObject gridMoverClonePrefab;

    [Header("Misc")]
    public bool runningUpdate;
    public Navigator navigater;
    [SerializeField]
    private TimeScriptableObject gridMoverTime;
    [NonSerialized]
    public int edgeMemoryLocation;
    bool _readyToStart;
    /// <summary>
    /// Stays false until the action list first wraps; from then on, reaching index 1 or wrapping
    /// again stops the navigator.
    /// </summary>
    bool _stopNavigator;
    public bool _onDestoryRunned;
    List<MoveAction> _actionList = new List<MoveAction>();

    /// <summary>
    /// One controller per animation kind, so starting an animation cancels only the earlier run of
    /// the same kind.
    /// </summary>
    CoroutineController coroutineDeathController = new CoroutineController();
    CoroutineController coroutineOOBController = new CoroutineController();
    CoroutineController coroutineSpawnController = new CoroutineController();
    CoroutineController coroutineWinController = new CoroutineController();
    CoroutineController coroutineGenericController = new CoroutineController();

    private Node _lastNode;
    private Node _nextNode;
    private Edge _currentEdge;
    private Transform _transform;
    SpriteRenderer _spriteRender;
    /// <summary>
    /// Index of the next action to take; it wraps to 0 at the end of the list.
    /// </summary>
    int _actionIndex;

    public Action onlap;
    public bool secondLap;
    public bool skipOnAllGridMoversReadyToStart;

    [SerializeField]
    private ScaleController scaleController;
    #endregion

    /// <summary>
    /// Registry of live movers: filled in Awake, emptied in OnDestroy.
    /// </summary>
    static List<GridMover> allGridMovers = new List<GridMover>();

    public static event Action OnAllGridMoversReadyToStart;
    public static event Action<GridMover> ChangeOnGridMoverStart;

    private void Awake()
    {
        _spriteRender = GetComponent<SpriteRenderer>();
        _transform = base.transform;
        // The prefab's own scale is multiplied by the controller scale once, at creation.
        ScaleGridMover *= ControllerScale;
        allGridMovers.Add(this);
        _onDestoryRunned = false;
    }

    private void Update()
    {
        if (runningUpdate)
        {
            // CurrentEdge must be set whenever runningUpdate is true, or this line throws.
            CurrentEdge.UpdateModule.OnUpdate(this, edgeMemoryLocation);
        }
    }

    void OnDestroy()
    {
        // DestroyGridMover calls this directly before Unity calls it again, so the flag keeps the
        // removal to one run.
        if (_onDestoryRunned)
        {
            return;
        }
        _onDestoryRunned = true;

        allGridMovers.Remove(this);
    }

    #region Properties

    /*-----------------------------Properties-----------------------------*/

    //Using properties so can do things other then just geting the value of a variable
    public Sprite SpriteGridMover
    {
        get { return _spriteRender.sprite; }
        set { _spriteRender.sprite = value; }
    }

    public Color ColorGirdMover
    {
        get { return _spriteRender.color; }
        set { _spriteRender.color = value; }
    }

    public Vector3 PostionGridMover
    {
        get { return _transform.position; }
        set { _transform.position = value; }
    }

    public Vector3 ScaleGridMover
    {
        get { return _transform.localScale; }
        set { _transform.localScale = value; }
    }

    public MoveAction NextMoveAction
    {
        get { return _actionList[_actionIndex]; }
    }

    /// <summary>
    /// Returns the action before the index, wrapping around: with 4 actions and index 0 it returns
    /// action 3. Both this and NextMoveAction throw while the list is empty.
    /// </summary>
    public MoveAction CurrentMoveAction
    {
        get { 
            if(_actionIndex-1 < 0)
            {
                return _actionList[_actionList.Count-1];
            }
            return _actionList[_actionIndex - 1];
        }
    }

    public Node LastNode
    {
        get { return _lastNode; }
    }

    public Node NextNode
    {
        get { return _nextNode; }
    }

    public Edge CurrentEdge
    {
        get { return _currentEdge; }
        set { _currentEdge = value; }
    }

    public bool ReadyToStart
    {
        get { return _readyToStart; }
        private set { _readyToStart = value; }
    }

    public float ControllerScale
    {
        get
        {
            return scaleController.Scale;
        }
    }

    /// <summary>
    /// Hides Component.transform with the reference cached in Awake.
    /// </summary>
    public new Transform transform
    {
        get { return _transform; }
    }

    public TimeScriptableObject GridMoverTime
    {
        get
        {
            return gridMoverTime;
        }
    }

    public List<MoveAction> ActionList
    {
        get { return _actionList; }
    }

    public static List<GridMover> AllGridMovers
    {
        get
        {
            return allGridMovers;
        }
    }
    #endregion

    /*-----------------------------Functions for manuliptle the GridMover Attributes-----------------------------*/

    public void DestroyGridMover()
    {
        OnDestroy();
        Destroy(gameObject);
    }

    /// <summary>
    /// Trace with 3 actions: indexes 0→1→2, then a wrap to 0 sets secondLap and _stopNavigator. The
    /// next call reaches index 1, fires onlap and stops the navigator. A later wrap stops the
    /// navigator right away. With only 1 action the index never reaches 1.
    /// </summary>
    public void UpOneMoveAction()
    {
        if (_actionIndex + 1 < ActionList.Count)
        {
            _actionIndex++;
        }
        else
        {
            _actionIndex = 0;
            if (_stopNavigator)
            {
                navigater.StopNavigation();
            }
            _stopNavigator = true;
            secondLap = true;
        }
        if (_actionIndex == 1 && secondLap && onlap != null)
        {
            onlap();
        }
        
        if (_actionIndex == 1 && _stopNavigator)
        {
            navigater.StopNavigation();
        }
    }

    /// <summary>
    /// Returns the mover to a fresh, ready state on startingNode. Running death, out-of-bounds and
    /// generic animations are cut off without their end steps, and the mover waits for
    /// StartMovement.
    /// </summary>
    public void SetStartUp(Node startingNode)
    {
        _stopNavigator = false;
        gameObject.name = "GridMover original";
        coroutineOOBController.StopNoEnd();
        coroutineDeathController.StopNoEnd();
        coroutineGenericController.StopNoEnd();
        navigater.StopNavigation();
        trail.emit = true;
        trail.StopEmitForOneFrame();
        
        PostionGridMover = startingNode.Position;

        SetRotation(MoveAction.YPositive);
        // The start node becomes the next node, so StartMovement's ArrivedAtNextNode enters it.
        _nextNode = startingNode;

        spawnParticle.Play();
        runningUpdate = false;
        _readyToStart = true;

        // Both events fire before _lastNode and CurrentEdge are cleared below, so handlers still
        // see the previous values.
        if (OnAllGridMoversReadyToStart != null && !skipOnAllGridMoversReadyToStart)
        {
            OnAllGridMoversReadyToStart();
        }
        if(ChangeOnGridMoverStart != null)
        {
            ChangeOnGridMoverStart(this);
        }

        _lastNode = null;
        CurrentEdge = null;


        if (!_spriteRender.enabled)
        {
            _spriteRender.enabled = true;
        }
        coroutineSpawnController.StopNoEnd();
        coroutineSpawnController = new CoroutineController();
        StartCoroutine(SpawnCoroutine(coroutineSpawnController));
    }

    public void SetNextNode(Node nextNode)
    {
        _lastNode = _nextNode;
        _nextNode = nextNode;
    }

    /// <summary>
    /// The old edge's exit module runs first with the old slot. The new edge's enter module then
    /// writes both the current edge and the new slot through its out parameters.
    /// </summary>
    public void SetEdge(Edge edge)
    {
        if (_currentEdge != null)
        {
            _currentEdge.ExitModule.OnExit(this, edgeMemoryLocation);
        }
        edge.EnterModule.OnGridMoverEnter(out _currentEdge, out edgeMemoryLocation, this);
    }

    public void ArrivedAtNextNode()
    {
        NextNode.EnterModule.OnGridMoverEnter(this);
    }

    /// <summary>
    /// Returns false for an empty list or when SetStartUp has not readied the mover. The ready flag
    /// is cleared here, so a second call needs another SetStartUp. LastNode is read only after the
    /// start node's enter module has run.
    /// </summary>
    public bool StartMovement(List<MoveAction> actionList)
    {
        if (actionList.Count == 0)
        {
            return false;
        }
        if (ReadyToStart)
        {
            gridMoverTime.ResetTime();
            runningUpdate = true;

            _readyToStart = false;
            SetActionListWithReset(actionList);
            ArrivedAtNextNode();
            navigater.MakeNavigation(actionList.ToArray(), LastNode);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Replaces the list by reference and keeps the current index; an empty list is ignored.
    /// </summary>
    public void SetActionList(List<MoveAction> actionList)
    {
        if (actionList.Count == 0)
        {
            return;
        }
        _actionList = actionList;
    }

    public void SetActionListWithReset(List<MoveAction> actionList)
    {
        if (actionList.Count == 0)
        {
            return;
        }
        _actionList = actionList;
        _actionIndex = 0;
    }

     /*-----------------------------Functions for all the Statec for the GridMover-----------------------------*/
    public void Lose()
    {
        runningUpdate = false;
        coroutineDeathController.StopNoEnd();
        coroutineDeathController = new CoroutineController();
        StartCoroutine(DeathCoroutine(coroutineDeathController));
    }

    /// <summary>
    /// Example: XPositive with distanceOutBounds 3 and ControllerScale 0.5 slides the mover 1.5
    /// units right. Any other action leaves the offset at zero, so the mover dies in place.
    /// </summary>
    public void LoseOutOfBounds(MoveAction directionOOB)
    {
        Vector3 endLocation = Vector3.zero;
        switch (directionOOB)
        {
            case MoveAction.XPositive:
                endLocation = Vector3.right * distanceOutBounds;
                break;
            case MoveAction.XNegative:
                endLocation = Vector3.left * distanceOutBounds;
                break;
            case MoveAction.YPositive:
                endLocation = Vector3.up * distanceOutBounds;
                break;
            case MoveAction.YNegative:
                endLocation = Vector3.down * distanceOutBounds;
                break;
        }
        runningUpdate = false;
        coroutineOOBController.StopNoEnd();
        coroutineOOBController = new CoroutineController();
        StartCoroutine(OutBoundsDeathCoroutine((PostionGridMover + endLocation* ControllerScale), coroutineOOBController));
    }

    public void Win()
    {
        runningUpdate = false;
        coroutineWinController.Stop();
        coroutineWinController = new CoroutineController();
        StartCoroutine(WinCoroutine(coroutineWinController));
    }

    public void SetRotation(MoveAction action)
    {
    }

    /// <summary>
    /// Copies the node window, action list and index so the clone carries on from the same point.
    /// The clone begins updating at once, so its edge must be set with SetEdge before its next
    /// Update.
    /// </summary>
    public GridMover CloneGridMover()
    {
        GameObject go = Instantiate(gridMoverClonePrefab, PostionGridMover, transform.rotation) as GameObject;
        GridMover newGridMover = go.GetComponent<GridMover>();
        // With an active prefab, the clone's Awake has already added it to the registry, so a
        // clone made beside a single original is named "GridMover Clone 1".
        newGridMover.name = "GridMover Clone " + (allGridMovers.Count-1);

        newGridMover.transform.localScale = cloneStartScale * ControllerScale;
        newGridMover._readyToStart = _readyToStart;
        newGridMover._stopNavigator = _stopNavigator;

        newGridMover._lastNode = _lastNode;
        newGridMover._nextNode = _nextNode;

        // The list is copied so later changes to either mover's actions stay separate.
        newGridMover._actionList = new List<MoveAction>(_actionList.ToArray());
        newGridMover._actionIndex = _actionIndex;
        newGridMover.runningUpdate = true;

        return newGridMover;
    }

    /// <summary>
    /// Returns every other registered mover on the same edge (compared with ==) with the same
    /// current action; the array is empty when none match.
    /// </summary>
    public GridMover[] IsMultiable()
    {
        List<GridMover> multipleGridMovers = new List<GridMover>();
        foreach (var gridMover in allGridMovers)
        {
            if (gridMover == this)
            {
                continue;
            }
            if (gridMover.CurrentEdge == CurrentEdge && gridMover.CurrentMoveAction == CurrentMoveAction)
            {
                multipleGridMovers.Add(gridMover);
            }
        }
        return multipleGridMovers.ToArray();
    }

    public void StartGenericCoroutine(coroutineGeneric coroutine)
    {
        coroutineGenericController.StopNoEnd();
        coroutineGenericController = new CoroutineController();
        StartCoroutine(coroutine(coroutineGenericController));
    }

    /// <summary>
    /// The loop samples both curves at t from 0 toward 1 and stops early if the controller is
    /// stopped or aborted or the object goes inactive. It always snaps to the end color and scale
    /// afterwards.
    /// </summary>
    IEnumerator SpawnCoroutine(CoroutineController coroutineController)
    {
        float t = 0f;

        while (t < 1.0f && coroutineController.Running && !coroutineController.Abort && gameObject.activeInHierarchy)
        {

            _spriteRender.color = Color.Lerp(startColor, endColor, spawnColorCurve.Evaluate(t));
            ScaleGridMover = Vector3.LerpUnclamped(startSpawnScale, endSpawnScale, spawnScaleCurve.Evaluate(t)) * ControllerScale;
            
            yield return null;
            // t grows after the yield, so the first frame shows the curves at t = 0.
            t += Time.deltaTime / spawnTime;
        }

        _spriteRender.color = endColor;
        ScaleGridMover = endSpawnScale * ControllerScale;

        coroutineController.Stop();
    }

    IEnumerator DeathCoroutine(CoroutineController coroutineController)
    {
        SoundHandler.Instance.PlayDeathSound();
        _spriteRender.enabled = false;
        deathParticles.Play();
        trail.emit = false;
        _spriteRender.enabled = false;
        // Unless aborted, it destroys itself first and then notifies GameHandler. OnDestroy has
        // already taken it out of the registry, while Destroy waits until the end of the frame.
        yield return new WaitForSeconds(deathPreResetWaitTime);
        if (!coroutineController.Abort)
        {
            DestroyGridMover();
            GameHandler.Instance.AGridMoverDied();
        }
        coroutineController.Stop();
    }

    IEnumerator OutBoundsDeathCoroutine(Vector3 endLocation, CoroutineController coroutineController)
    {
        // The start point is fixed when the coroutine begins; the curve maps t onto the line from
        // there to endLocation and may overshoot.
        Vector3 startLocation = transform.position;

        float t = 0f;

        while (t < 1.0f && !coroutineController.Abort && coroutineController.Running && gameObject.activeInHierarchy)
        {
            transform.position = Vector3.LerpUnclamped(startLocation, endLocation, outOfBoundsMovementCurve.Evaluate(t));

            yield return null;
            t += Time.deltaTime / timeToGetOutOfBounds;
        }



        // The death sound, hidden sprite and particles are skipped when aborted, but the trail
        // stops either way.
        if (!coroutineController.Abort)
        {
            SoundHandler.Instance.PlayDeathSound();
            _spriteRender.enabled = false;
            deathParticles.Play();
        }
        trail.emit = false;
        yield return new WaitForSeconds(deathPreResetWaitTime);
        if (!coroutineController.Abort)
        {
            DestroyGridMover();
            GameHandler.Instance.AGridMoverDied();
        }

        coroutineController.Stop();
    }

    IEnumerator WinCoroutine(CoroutineController coroutineController)
    {
        float t = 0f;

        while ( t < 1.0f && coroutineController.Running && !coroutineController.Abort && gameObject.activeInHierarchy)
        {

            ScaleGridMover = Vector3.LerpUnclamped(startWinScale, endWinScale, winScaleCurve.Evaluate(t)) * ControllerScale;

            yield return null;
            t += Time.deltaTime / winTime;
        }
        // This coroutine destroys the mover on every path, with no abort check at the end.
        ScaleGridMover = endWinScale * ControllerScale;
        
        GameHandler.Instance.PreWin();
        // The level-complete delay runs on GameHandler, because coroutines started on this object
        // end when it is destroyed on the next line.
        GameHandler.Instance.StartCoroutine(WaitTime.Wait(0.45f, new CoroutineController(), GameHandler.Instance.LevelComplete));
        DestroyGridMover();
    }

}
