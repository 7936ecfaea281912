/*
 * Lays out one grid per world side by side and moves the attached camera across them with swipes.
 * SwipeComponent events record finger positions and lock a dominant axis; Update then drags the
 * camera along that axis. On release, a horizontal drag snaps to the current or next world page,
 * and a vertical drag coasts with decaying inertia until it leaves the target grid's bounds and
 * snaps back. Page snaps and forced transitions share one set of lerp fields. Setup builds the
 * grids on the first enable, and again after saves are nuked.
 */
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using SequenceWorldMap;
using UnityEngine;

/// <summary>
/// Handles swiping for a list of SpriteGrids.
/// </summary>
public class MapSwiper : MonoBehaviour
{
    #region Variables - private static
    /// <summary>
    /// Mostly just for convenience, in case something else accesses the MapSwiper.
    /// </summary>
    private static MapSwiper _instance;
    #endregion
    #region Variables - private
    /// <summary>
    /// Its listeners are added in OnEnable and removed in OnDisable, so swipes only move the camera
    /// while this component is enabled.
    /// </summary>
    [SerializeField, Tooltip("Component detecting swipe.")]
    private SwipeComponent _swipeComponent;
    public UnityEngine.UI.CanvasScaler Scaler;

    private Transform _transform;
    private Camera _camera;

    /// <summary>
    /// Locked to the first non-None result within a swipe and reset to None in OnSwipeEnd; while
    /// None, Update runs the page lerp or inertia instead of dragging.
    /// </summary>
    private DominantAxis _dominantAxis = DominantAxis.None;
    /// <summary>
    /// Kept within 0 to _amountOfWorlds - 1 by UpdatePageIndex and used to index
    /// _instantiatedGrids.
    /// </summary>
    private int _pageIndex = 0;
    private int _amountOfWorlds;

    private Vector2 _swipeStartPosition;
    private Vector2 _swipeCurrentPosition;
    private Vector2 _swipeDelta;
    private Vector2 _swipeDeltaNormalized;
    private Vector2 _swipeTransformStartPosition;
    /// <summary>
    /// Swipe start in world units, not pixels: the viewport fraction times
    /// GameWorldScreen.Dimensions.
    /// </summary>
    private Vector2 _dampedSwipeStart;
    private Vector2 _currentMovePosition;
    private Vector2 _newMovePosition;

    private List<GridInstance> _instantiatedGrids = new List<GridInstance>();
    private float _swipePercentageDelta;
    /// <summary>
    /// Elapsed time of the current lerp; once it reaches _pageChangeTime the lerp counts as
    /// finished, which is why instant transfers set it to that value.
    /// </summary>
    private float _lerpCurrentTime;
    private float _lerpStartTime;
    private Vector3 _lerpStartPosition;
    private Vector3 _lerpTarget;

    private bool _forcedLerp = false;

    private float _inertiaCurrentTime;
    private float _inertiaStartTime;
    /// <summary>
    /// Y movement of the camera during the last dragged frame, reused as the starting speed of
    /// inertia.
    /// </summary>
    private float _inertiaYVelocity;
    private float _inertiaStartY;
    private bool _applyInertia = false;

    /// <summary>
    /// To detect what grid we're currently on.
    /// </summary>
    private GridInstance _targetGridInstance;

    /// <summary>
    /// Set on quit so OnDisable leaves the grids alone while the application shuts down.
    /// </summary>
    private bool _appShutdown = false;
    #region bulhsit
    /// <summary>
    /// While true, the next OnEnable runs Setup; Reset sets it back to true.
    /// </summary>
    private bool _firstRun = true;
    #endregion
    #endregion
    #region Properties - public static
    /// <summary>
    /// Static, so it is shared by every MapSwiper; when false Update ignores swipes and only a
    /// forced lerp still runs.
    /// </summary>
    private static bool acceptInput = true;
    public static MapSwiper Instance { get { return _instance; } }
    public static bool AcceptInput { get => acceptInput; set => acceptInput = value; }
    #endregion
    #region Properties - public
    public DominantAxis DominantSwipeAxis { get { return _dominantAxis; } }
    public Camera CameraInstance { get { return _camera; } }
    #endregion
    #region Variables - public
    /// <summary>
    /// Grid spawn offset percentage based on grid size
    /// </summary>
    [Tooltip("Grid spawn offset percentage based on grid size"), SerializeField]
    private float _percentageSpawnOffsetX = 0.5f;
    /// <summary>
    /// How far from the top the camera can move in percentage to the total grid height 
    /// </summary>
    [Tooltip("How far from the top the camera can move in percentage to the total grid height"), SerializeField]
    private float _percentTopOffset = 0.25f;
    /// <summary>
    /// How far from the bottom the camera can move in percentage to the total grid height 
    /// </summary>
    [Tooltip("How far from the top the camera can move in percentage to the total grid height"), SerializeField]
    private float _percentBottomOffset = 0.25f;
    /// <summary>
    /// Compared with the absolute components of the normalized swipe delta. With 0.75, a diagonal
    /// delta (about 0.707 on each axis) yields None, and the next swipe event tries again.
    /// </summary>
    [SerializeField, Tooltip("For determining dominant axis.")]
    private float _minimumSwipeDir = 0.75f;
    /// <summary>
    /// Percentage for determining when to change screens.
    /// </summary>
    [Tooltip("Percentage for determining when to change screens."), SerializeField]
    private float _minimumSwipeLength = 0.25f;
    /// <summary>
    /// Time it takes to lerp from one page to another.
    /// </summary>
    [Tooltip("Time it takes to lerp from one page to another."), SerializeField]
    private float _pageChangeTime = 0.25f;
    [SerializeField]
    [Tooltip("Time it takes to lerp to a newly unlocked world")]
    private float _worldUnlockTransitionTime = 0.25f;
    /// <summary>
    /// Slowdown time on inertia
    /// </summary>
    [Tooltip("Slowdown time on inertia"), SerializeField]
    private float _inertiaTime = 0.25f;
    #endregion
    #region Unity
    #region logic
     /// <summary>
     /// Registers the singleton, caches the transform and camera, and hands GameWorldScreen the
     /// world positions of the top-right and bottom-left viewport corners.
     /// </summary>
     private void Awake()
    {
        _instance = this;

        _transform = transform;
        _camera = GetComponent<Camera>();

        GameWorldScreen.Set(_camera.ViewportToWorldPoint(new Vector2(1,1)), _camera.ViewportToWorldPoint(new Vector2(0,0)));

        // After saves are nuked, the grids are rebuilt on the next enable.
        SaveEventHandler.OnSavesNuked += Reset;
    }
    private void Reset()
    {
        _firstRun = true;

    }
    /// <summary>
    /// Instantiate the necessary SpriteGrids.
    /// </summary>
    private void Setup()
    {
        // The world count must be set before AddNewMap, which rejects indices at or beyond it.
        _amountOfWorlds = WorldHandler.Instance.GetAllWorlds().Length;
        _instantiatedGrids.Clear();

        // Defaults to true when nothing is saved; it is passed to each world's RetrieveMap and
        // then saved as false, so only the first setup passes true.
        bool firstTimeSetup = SaveHandler.Load("Stats", ".txt", "FirstTimeSetup", true);

        for (int i = 0; i < _amountOfWorlds; i++)
        {
            AddNewMap(i, firstTimeSetup);
        }

        if (firstTimeSetup)
            SaveHandler.Save(false, "Stats", ".txt", "FirstTimeSetup");


        // With no previous level, the camera jumps to grid 0, one grid height below its centre.
        // The snap that follows pulls it back inside the grid bounds and aligns x with the grid.
        if (!LerpToPreviousPlayedLevel())
        {


            SetTargetGrid(0);
            SetLerpTo(new Vector3(_transform.position.x, _targetGridInstance.Grid.transform.position.y - _targetGridInstance.Grid.GridHeight, _transform.position.z), true);
            SnapToTargetGrid(true);
        }

        _firstRun = false;
    }

    private void OnEnable()
    {
        // Setup runs before the listeners are attached, so the grids exist before any swipe can
        // index them.
        if (_firstRun)
            Setup();


        _swipeComponent.AddOnSwipeListener(OnSwipe);
        _swipeComponent.AddOnSwipeStartListener(OnSwipeStart);
        _swipeComponent.AddOnSwipeEndListener(OnSwipeEnd);

        ToggleGrids(true);

    }
    private void OnDisable()
    {
        _swipeComponent.RemoveOnSwipeListener(OnSwipe);
        _swipeComponent.RemoveOnSwipeStartListener(OnSwipeStart);
        _swipeComponent.RemoveOnSwipeEndListener(OnSwipeEnd);
        if (!_appShutdown)
            ToggleGrids(false);
    }
    private void OnApplicationQuit()
    {
        _appShutdown = true;
    }
    #region update

    private void Update()
    {
        // A forced lerp takes priority and skips swipe handling. Input is restored once its
        // elapsed time reaches _pageChangeTime.
        if (_forcedLerp)
        {
            RunLerp();
            if (_lerpCurrentTime >= _pageChangeTime)
            {
                _forcedLerp = false;
                AcceptInput = true;
            }
            return;
        }
        if (acceptInput == false)
            return;

        switch (_dominantAxis)
        {
            case DominantAxis.None:
                // With no axis, a pending page lerp runs to completion. Otherwise inertia runs
                // while its time remains and the camera stays inside the grid bounds; leaving the
                // bounds stops inertia and starts a snap lerp back.
                if (!_applyInertia && _lerpCurrentTime < _pageChangeTime)
                {
                    RunLerp();
                }
                else if (_applyInertia && _inertiaCurrentTime < _inertiaTime)
                {
                    if (CamIsWithinTargetGridBounds())
                    {

                        RunInertia();
                        return;
                    }

                    _applyInertia = false;
                    SnapToTargetGrid(false);
                }
                break;
            case DominantAxis.Horizontal:
                Move(-Vector2.right);
                break;
            case DominantAxis.Vertical:
                // Velocity is the y change caused by this frame's Move, so the inertia starts from
                // the speed of the final drag frame.
                _inertiaStartY = _transform.position.y;
                Move(-Vector2.up);
                _inertiaYVelocity = _transform.position.y - _inertiaStartY;
                break;
        }
    }


    #endregion
    #endregion
    #endregion

    #region swipe event listeners
    private void OnSwipeStart(Vector2 startPosition)
    {
        // A new touch cancels any coasting from the previous vertical swipe.
        _applyInertia = false;
        _swipeStartPosition = startPosition;
        _swipeTransformStartPosition = _transform.position;

        // For example, a start at screen centre gives viewport (0.5, 0.5); with dimensions 10 by
        // 20 this becomes (5, 10).
        _dampedSwipeStart = new Vector2(_camera.ScreenToViewportPoint(_swipeStartPosition).x * GameWorldScreen.Dimensions.x, _camera.ScreenToViewportPoint(_swipeStartPosition).y * GameWorldScreen.Dimensions.y);
    }

    /// <summary>
    /// Determine dominant axis.
    /// </summary>
    /// <param name="currentPosition"></param>
    /// <param name="delta"></param>
    private void OnSwipe(Vector2 currentPosition, Vector2 delta)
    {
        _swipeCurrentPosition = currentPosition;
        _swipeDelta = delta;
        _swipeDeltaNormalized = _swipeDelta.normalized;

        // The axis is chosen once per swipe, so a drag that later bends keeps its first direction.
        if (_dominantAxis == DominantAxis.None)
        {
            _dominantAxis = GetDominantAxis();
        }
    }
    private void OnSwipeEnd()
    {
        // Vertical swipes coast from the current position; any other swipe, including one whose
        // axis stayed None, resolves to a page snap.
        if (_dominantAxis == DominantAxis.Vertical)
        {
            _inertiaStartTime = Time.time;
            _inertiaCurrentTime = 0;
            _applyInertia = true;
        }
        else
        {
            CheckForPageChange();
            SetTargetGrid(_pageIndex);
            SnapToTargetGrid(false);
        }

        _dominantAxis = DominantAxis.None;
    }
    #endregion
    #region movement
    /// <summary>
    /// The camera is placed at its swipe-start position minus the finger's world displacement along
    /// one axis. With direction -right, a finger moving 2 units right moves the camera 2 units
    /// left, so the map follows the finger.
    /// </summary>
    private void Move(Vector2 direction)
    {
        _currentMovePosition = new Vector2(_camera.ScreenToViewportPoint(_swipeCurrentPosition).x * GameWorldScreen.Dimensions.x, _camera.ScreenToViewportPoint(_swipeCurrentPosition).y * GameWorldScreen.Dimensions.y);
        _newMovePosition = _swipeTransformStartPosition - new Vector2((_dampedSwipeStart.x - _currentMovePosition.x) * direction.x, (_dampedSwipeStart.y - _currentMovePosition.y) * direction.y);

        _transform.position = new Vector3(_newMovePosition.x, _newMovePosition.y, _transform.position.z);
    }

    /// <summary>
    /// Decide what page to show.
    /// </summary>
    private void CheckForPageChange()
    {
        // Fraction of screen width, positive when the finger moved left. For example, with width
        // 1000, a start of 800 and a current position of 500 give 0.3, which exceeds 0.25 and
        // advances one page; a negative value goes back one.
        _swipePercentageDelta = (_swipeStartPosition.x - _swipeCurrentPosition.x) / Screen.width;

        if (Mathf.Abs(_swipePercentageDelta) > _minimumSwipeLength)
        {
            UpdatePageIndex(_swipePercentageDelta < 0 ? _pageIndex - 1 : _pageIndex + 1);
        }
    }
    /// <summary>
    /// Determine the dominant axis based on the Inspector values.
    /// </summary>
    /// <returns></returns>
    private DominantAxis GetDominantAxis()
    {
        // Horizontal is tested first, so it wins when both components pass the threshold.
        if (Mathf.Abs(_swipeDeltaNormalized.x) > _minimumSwipeDir)
        {
            return DominantAxis.Horizontal;
        }
        if (Mathf.Abs(_swipeDeltaNormalized.y) > _minimumSwipeDir)
        {
            return DominantAxis.Vertical;
        }
        return DominantAxis.None;
    }
    /// <summary>
    /// Clamps the requested page to the valid range and reports it to GameState, so going past the
    /// first or last world stays on that world.
    /// </summary>
    private void UpdatePageIndex(int newValue)
    {
        if (newValue < 0)
        {
            _pageIndex = 0;
        }
        else if (newValue >= _amountOfWorlds)
        {
            _pageIndex = _amountOfWorlds - 1;
        }
        else
        {
            _pageIndex = newValue;
        }

        GameHandler.Instance.GameState.SetWorldIndex(_pageIndex);
    }
    private void SetTargetGrid(int gridIndex)
    {
        UpdatePageIndex(gridIndex);
        // The grid comes from the clamped _pageIndex, so an out-of-range request targets the
        // nearest end grid.
        _targetGridInstance = _instantiatedGrids[_pageIndex];
    }
    public void SnapToTargetGrid(bool instantTransfer)
    {
        // X always aligns with the grid. If the relevant camera edge is outside the grid's limit,
        // y is shifted by the gap; for example, a top edge at 12 with a limit of 10 moves the
        // camera down by 2.
        if (CamIsWithinTargetGridBounds() == false)
        {
            float difference = CamRenderBoundsY() - TargetGridBoundsY();
            SetLerpTo(new Vector3(_targetGridInstance.Grid.transform.position.x, _transform.position.y - difference, _transform.position.z), instantTransfer);
            return;
        }
        SetLerpTo(new Vector3(_targetGridInstance.Grid.transform.position.x, _transform.position.y, _transform.position.z), instantTransfer);
    }
    public void SetLerpTo(Vector3 targetPosition, bool instantTransfer = false)
    {
        // Restarting the timer makes Update's None branch play this lerp over _pageChangeTime. An
        // instant transfer places the camera immediately and marks the timer finished so nothing
        // replays.
        _lerpTarget = new Vector3(targetPosition.x, targetPosition.y, targetPosition.z);
        _lerpCurrentTime = 0;
        _lerpStartTime = Time.time;
        _lerpStartPosition = _transform.position;


        if (instantTransfer)
        {
            _lerpCurrentTime = _pageChangeTime;
            _transform.position = _lerpTarget;
        }

    }

    /// <summary>
    /// Starts a lerp to the target position and disables input.
    /// </summary>
    /// <param name="targetPosition"></param>
    public void SetForcedLerpTo(Vector3 targetPosition)
    {
        // Uses the same lerp fields and duration as SetLerpTo, but the flag makes Update run it
        // even while input is disabled.
        _forcedLerp = true;
        AcceptInput = false;

        _lerpTarget = new Vector3(targetPosition.x, targetPosition.y, targetPosition.z);
        _lerpCurrentTime = 0;
        _lerpStartTime = Time.time;
        _lerpStartPosition = _transform.position;
    }

    private void RunLerp()
    {
        _lerpCurrentTime = Time.time - _lerpStartTime;
        // Progress is elapsed time over _pageChangeTime; 0.125 s of 0.25 s gives 0.5.
        _transform.position = FastLerp.Lerp3(_lerpStartPosition, _lerpTarget, _lerpCurrentTime / _pageChangeTime);
    }
    private void RunInertia()
    {
        _inertiaCurrentTime = Time.time - _inertiaStartTime;
        // The lerp fraction grows over time, so the velocity shrinks faster each frame. At half of
        // _inertiaTime it halves per frame, and at the full time it reaches 0.
        _inertiaYVelocity = Mathf.Lerp(_inertiaYVelocity, 0, _inertiaCurrentTime / _inertiaTime);

        _transform.position += new Vector3(0, _inertiaYVelocity, 0);
    }
    #endregion

    #region creation utilities
    private GridInstance AddNewMap(int index, bool firstTimeSetup)
    {
        if (index >= _amountOfWorlds)
        {
            Debug.LogError("tried to get world at index larger than amount of worlds. Index: " + index + ", world amount: " + _amountOfWorlds);
            return null;
        }


        // GridInstance computes its bounds here from the grid's position before placement, so they
        // are recalculated below.
        GridInstance instance = new GridInstance(WorldHandler.Instance.GetWorld(index).RetrieveMap(firstTimeSetup).Grid
            , index
            , _percentTopOffset
            , _percentBottomOffset);

        _instantiatedGrids.Add(instance);

        // Relative to the first grid, whose own offset is therefore 0. For example, heights 20 and
        // 30 raise the second grid by 5.
        float yDiff = instance.Grid.GridHeight - _instantiatedGrids[0].Grid.GridHeight;

        Vector2 spawnOffset = new Vector2(instance.Grid.GridWidth * _percentageSpawnOffsetX, yDiff * 0.5f);
        // Count is read after Add, so with width 10 and offset 0.5 the first grid sits at x 15 and
        // the second at x 30.
        instance.Grid.transform.position = Vector2.zero + new Vector2(_instantiatedGrids.Count * (instance.Grid.GridWidth + spawnOffset.x), spawnOffset.y);

        instance.CalculateHeightOffset(_percentTopOffset, _percentBottomOffset);

        return instance;

    }
    #endregion

    #region bounds
    private bool CamUnderTargetGridMiddle()
    {
        // Chooses which camera edge and which grid limit the bounds checks compare.
        return _transform.position.y < _targetGridInstance.Grid.transform.position.y;
    }
    private float CamRenderBoundsY()
    {

        // Gives the bottom edge of the view when the camera is below the grid centre, otherwise
        // the top edge.
        return _transform.position.y + (GameWorldScreen.Dimensions.y * 0.5f) * (CamUnderTargetGridMiddle() ? -1 : 1);
    }
    private float TargetGridBoundsY()
    {
        return CamUnderTargetGridMiddle() ? _targetGridInstance.BottomHeightWithOffset : _targetGridInstance.TopHeightWithOffset;
    }
    private bool CamIsWithinTargetGridBounds()
    {
        float camBounds = CamRenderBoundsY();
        float gridBounds = TargetGridBoundsY();

        // Compares magnitudes, not signed values: a top edge at 12 against a limit of 10 reports
        // out of bounds.
        return Mathf.Abs(camBounds) <= Mathf.Abs(gridBounds);

    }
    #endregion

    public void ToggleGrids(bool toggle)
    {
        // Does nothing until Setup has created the grids.
        if (_instantiatedGrids.Count <= 0)
            return;

        for (int i = 0; i < _instantiatedGrids.Count; i++)
        {
            _instantiatedGrids[i].Grid.gameObject.SetActive(toggle);
        }
    }
    public bool LerpToPreviousPlayedLevel()
    {
        PreviousLevelPlayed previousLevelPlayed = SaveHandler.Load<PreviousLevelPlayed>("Settings", ".txt", "PreviousLevelPlayed");

        // A missing save or a WorldIndex of -1 means no previous level, and the caller falls back
        // to grid 0.
        if (previousLevelPlayed == null || previousLevelPlayed.WorldIndex == -1)
        {
            return false;
        }
        else
        {
            // The camera keeps its own z and centres on the saved level's node; the snap then
            // pulls it back inside the grid's vertical limits.
            var pos = WorldHandler.Instance.GetWorld(previousLevelPlayed.WorldIndex).InstantiatedMap.GetNodeAtIndex(previousLevelPlayed.LevelIndex).transform.position;
            Vector3 targetPos = new Vector3(pos.x, pos.y, _camera.transform.position.z);
            SetTargetGrid(previousLevelPlayed.WorldIndex);
            SetLerpTo(targetPos, true);
            SnapToTargetGrid(true);
        }
        return true;
    }


    /// <summary>
    /// Pairs a world's grid with its spawn index and the vertical limits the camera may reach over
    /// it.
    /// </summary>
    private class GridInstance
    {
        public GridInstance(SpriteGrid grid, int spawnIndex, float percentOffsetTop, float percentOffsetBottom)
        {
            Grid = grid;
            SpawnIndex = spawnIndex;
            CalculateHeightOffset(percentOffsetTop, percentOffsetBottom);
        }
        public SpriteGrid Grid { get; private set; }
        public int SpawnIndex { get; private set; }
        public float TopHeightWithOffset { get; private set; }
        public float BottomHeightWithOffset { get; private set; }

        public void CalculateHeightOffset(float swiperPercentOffsetTop, float swiperPercentOffsetBottom)
        {
            // The limits are the grid centre plus or minus half its height, widened by a fraction
            // of the screen height. For example, y 0, height 20, screen height 10 and 0.25 give a
            // top of 12.5 and a bottom of -12.5.
            TopHeightWithOffset = Grid.transform.position.y + (Grid.GridHeight * 0.5f + GameWorldScreen.Dimensions.y * swiperPercentOffsetTop);
            BottomHeightWithOffset = Grid.transform.position.y - (Grid.GridHeight * 0.5f + GameWorldScreen.Dimensions.y * swiperPercentOffsetBottom);

        }
    }
}
