/*
 * Runs a level from start to finish. NewGame selects the level in GameState, starts the soft
 * modifiers whose tags match the level's modifier list, sets the zoom and has LevelCreator build
 * the NodeSet. It then plays the start node's build animation, after which NewGameAfterBuild
 * spawns the player and enables input. Deaths, retries, wins and completion go back through the
 * same LevelCreator removal and rebuild steps, and static events let other code react to each
 * stage. The building and levelComplet flags block soft resets during animations and death
 * handling after completion.
 */
using UnityEngine;
using UnityEngine.Serialization;
using SequenceWorldMap;
using System.Collections.Generic;

// Summery: Handles the gameplay and the transitions in an out of gameplay. Leans heavely on LevelCreator. For instantiating levels and accurately remove them. 
public class GameHandler : MonoBehaviour
{
    public delegate void LevelIndexChanged(int newLevel);
    public static event LevelIndexChanged OnLevelIndexChanged;
    public static event System.Action OnLevelWon;
    public static event System.Action OnLevelEnd;
    public static event System.Action OnPlayerStartMovement;
    public static event System.Action OnLevelStart;
    public static event System.Action OnLevelEndAfterZoom;
    /// <summary>
    /// Receives the world index, the level index and EndGame as a continuation. LevelComplete calls
    /// EndGame itself when nothing is subscribed.
    /// </summary>
    public static event System.Action<int, int, System.Action> OnLevelComplet;

    static GameHandler _instance;
    public static GameHandler Instance
    {
        get
        {
            return _instance;
        }
    }

    [SerializeField] GameObject _playerPrefab;
    [SerializeField] GameObject inputDial;
    [SerializeField] StartNodeModifier startNodeModifier;
    [SerializeField] BaseGameModifier[] softGameModifier;
    bool gamePlaying;
    /// <summary>
    /// True while a build animation runs, and SoftResetLevel does nothing in that time.
    /// </summary>
    bool building;
    /// <summary>
    /// Set by LevelComplete so that later deaths no longer trigger a soft reset.
    /// </summary>
    bool levelComplet;
    [FormerlySerializedAs("scaleCotroller")] public ScaleController scaleController;
    [System.NonSerialized] public bool goToMainMenuOnEnd = false;

    [System.NonSerialized] public bool showUI = true;
    /// <summary>
    /// False only for the tutorial. It decides whether a completed level returns to the map or
    /// moves straight on to the next tutorial level.
    /// </summary>
    [System.NonSerialized] public bool hasWorld = true;
    /// <summary>
    /// When set, NewGame skips the build animation and so never reaches NewGameAfterBuild.
    /// </summary>
    public bool skiplevelBuild = false;

    [System.Serializable]
    class ScreenResolutionLevelScale
    {
        [SerializeField] Vector2 aspectRatio;
        [SerializeField] float downScaleWidth;
        [SerializeField] float downScaleHeight;

        /// <summary>
        /// Compares this entry's width/height ratio with value within a relative tolerance. For
        /// 16:9 (about 1.778) and offsetProc 0.01, screen ratios strictly between about 1.760 and
        /// 1.796 are accepted.
        /// </summary>
        public bool CloseToRatio(float value, float offsetProc)
        {
            float aspect = aspectRatio.x / aspectRatio.y;
            return (aspect < (value + (value * offsetProc)) && aspect > (value - (value * offsetProc)));
        }

        public float DownScaleWidth
        {
            get
            {
                return downScaleWidth;
            }
        }

        public float DownScaleHeight
        {
            get
            {
                return downScaleHeight;
            }
        }
    }
    [SerializeField] ScreenResolutionLevelScale[] aspectRatioScale;
    /// <summary>
    /// Index of the first aspectRatioScale entry that matches the screen. It stays 0 when no entry
    /// matches.
    /// </summary>
    int indexARS;

    GameState _gameState;

    GridMover _playerGridMover;

    public GameState GameState
    {
        get
        {
            return _gameState;
        }
    }

    public bool LevelWon
    {
        get;
        private set;
    }

    public GridMover PlayerGridMover
    {
        get
        {
            return _playerGridMover;
        }
        set
        {
            _playerGridMover = value;
        }
    }

    public StartNodeModifier GetStartNodeModifier
    {
        get
        {
            return startNodeModifier;
        }      
    }

    public bool GamePlaying
    {
        get
        {
            return gamePlaying;
        }
    }

    void Awake()
    {
        _instance = this;
        // The mover list is shared through the GridMover type, so it is emptied when this handler
        // wakes.
        GridMover.AllGridMovers.Clear();
        _gameState = new GameState();
        for (int i = 0; i < aspectRatioScale.Length; i++)
        {
            if(aspectRatioScale[i].CloseToRatio((float)Screen.width /(float)Screen.height, 0.01f))
            {
                indexARS = i;
                break;
            }
        }
    }

    public GridMover SpawnPlayer(bool runStartup)
    {
        GameObject goPlayer;
        // The player appears at the position of the start node held by the StartNodeModifier.
        // runStartup also hands that node to the mover.
        goPlayer = (GameObject)Instantiate(_playerPrefab, GetStartNodeModifier.CurrentStartNode.Position, Quaternion.identity);
        PlayerGridMover = goPlayer.GetComponent<GridMover>();
        if (runStartup)
            PlayerGridMover.SetStartUp(GetStartNodeModifier.CurrentStartNode);
        SuperHintHandler.Instance.SetNavigatorInstance(PlayerGridMover.navigater);
        return PlayerGridMover;
    }

    public void DestroyPlayers()
    {
        for (int i = 0; i < GridMover.AllGridMovers.Count; i++)
        {
            GridMover.AllGridMovers[i].DestroyGridMover();
        }
    }

    public void StartUpGame(int levelIndex)
    {
        UIHandler.Instance.BackButtonAction = EndGame;
        SoundHandler.Instance.PlayBGMGame();
        NewGame(levelIndex, true);
    }

    public void NewGame(int levelIndex, bool winScreenInstantTransition)
    {
        GameState.SetLevelIndex(levelIndex);
        NodeSetInfo nodeSetInfo = GameState.CurrentLevelInfo;
        // modifiersStrings and commandStrings are parallel arrays. The command at the same index
        // goes to every soft modifier whose tag matches, so one level entry can start several soft
        // modifiers.
        for (int modIndex = 0; modIndex < nodeSetInfo.modifiersStrings.Length; modIndex++)
        {
            for (int softModIndex = 0; softModIndex < softGameModifier.Length; softModIndex++)
            {
                if(softGameModifier[softModIndex].IsTag(nodeSetInfo.modifiersStrings[modIndex]))
                {
                    softGameModifier[softModIndex].StartUp(nodeSetInfo.commandStrings[modIndex], levelIndex, winScreenInstantTransition);
                }
            }
        }

        levelComplet = false;
        LevelWon = false;
        gamePlaying = true;
        if (GameEventHandler.OnLevelInitialized != null)
        {
            GameEventHandler.OnLevelInitialized(levelIndex);
        }
        // Zoom is set before CreateLevel, which places tiles using sizes multiplied by a
        // ScaleController's Scale.
        ApplyZoom(nodeSetInfo);
        NodeSet level = LevelCreator.Instance.CreateLevel(nodeSetInfo);
        GameState.SetLevelInstance(level);
        UIHandler.Instance.ResetMenuWindows();
        UIHandler.Instance.ToggleInGameWindow("InGameWindow", showUI);
        if (OnLevelIndexChanged != null)
        {
            OnLevelIndexChanged(levelIndex);
        }
        if (!skiplevelBuild)
        {
            building = true;
            // Player spawning waits for the build animation. The callback carries the same level
            // index and transition flag.
            GetStartNodeModifier.PlayBuildAnimations(() => NewGameAfterBuild(levelIndex, winScreenInstantTransition));
            return;
        }
    }

    public void NewGameAfterBuild(int levelIndex, bool winScreenInstantTransition)
    {
        SpawnPlayer(true);
        building = false;
        inputDial.SetActive(true);
        GameEventHandler.OnLevelStart(GameState.CurrentLevelIndex);
        if (OnLevelStart != null)
            OnLevelStart();
    }

    /// <summary>
    /// Subscribers hear about the movement before it starts. The return value is whatever the
    /// player's GridMover reports for these actions.
    /// </summary>
    public bool StartPlayerMovement(List<MoveAction> moveActions)
    {
        if (OnPlayerStartMovement != null)
        {
            OnPlayerStartMovement();
        }

        return PlayerGridMover.StartMovement(moveActions);
    }

    public void NextLevel()
    {
        LevelCreator.Instance.RemoveLevel();
        DestroyPlayers();
        // Moves on by one within the current world. LevelComplete only calls this when that index
        // still exists.
        int newLev = GameState.CurrentLevelIndex + 1;
        NewGame(newLev, false);
    }

    public void EndGame()
    {
        gamePlaying = false;
        if (inputDial.gameObject.activeSelf)
        {
            inputDial.SetActive(false);
        }
        SoundHandler.Instance.PlayGenericButtonPressSound();
        SoundHandler.Instance.PlayBGMMenu();
        
        GameEventHandler.OnLevelEnd(_gameState.CurrentLevelIndex);
        DestroyPlayers();
        LevelCreator.Instance.RemoveLevel();
        if (OnLevelEnd != null)
        {
            OnLevelEnd();
        }
        UIHandler.Instance.BackButtonAction = UIHandler.Instance.uIEvents.MainMenuWindow;
        UIHandler.Instance.ToggleInGameWindow("InGameWindow", false);
        UIHandler.Instance.ResetMenuWindows();
        // Map, UI and swiper input stay off until the zoom-out animation finishes. Then the map
        // window slides in and OnLevelEndAfterZoom fires.
        MapNode.acceptInput = false;
        UIEvents.acceptInput = false;
        MapSwiper.AcceptInput = false;
        ZoomOutMaster.EndGameAnimantion(() =>
        {
            MapNode.acceptInput = true;
            UIEvents.acceptInput = true;
            MapSwiper.AcceptInput = true;
            UIHandler.Instance.ActivateCanvas("MapWindow", WindowPoint.Right, WindowPoint.Middle,  true);
            if (OnLevelEndAfterZoom != null)
            {
                OnLevelEndAfterZoom();
            }
        }
        );
    }

    public void EndGameTutorial()
    {
        gamePlaying = false;
        hasWorld = true;
        // Re-selecting the stored world index swaps the tutorial world back for the normal one and
        // clears tutorial mode in GameState.
        GameState.SetWorldIndex(GameState.CurrentWorldIndex);
        SaveHandler.Save(true, "Settings", ".txt", "TutorialCompleted");
        if (inputDial.gameObject.activeSelf)
        {
            inputDial.SetActive(false);
        }
        SoundHandler.Instance.PlayGenericButtonPressSound();
        SoundHandler.Instance.PlayBGMMenu();
        DestroyPlayers();
        LevelCreator.Instance.RemoveLevel();
        if (OnLevelEnd != null)
        {
            OnLevelEnd();
        }
        UIHandler.Instance.BackButtonAction = null;
        UIHandler.Instance.ToggleInGameWindow("InGameWindow", false);
        UIHandler.Instance.ResetMenuWindows();
        UIHandler.Instance.ActivateCanvas("MainMenuWindow", WindowPoint.OrignalPosition, WindowPoint.Middle, false);
    }

    /// <summary>
    /// A full retry: the level is destroyed and rebuilt through NewGame, build animation included.
    /// </summary>
    public void ResetLevel()
    {
        LevelCreator.Instance.RemoveLevel();
        DestroyPlayers();
        GridMover.AllGridMovers.Clear();
        GameEventHandler.OnPlayerRetry(GameState.CurrentLevelIndex);
        NewGame(GameState.CurrentLevelIndex, false);
    }

    public void AGridMoverDied()
    {
        if (levelComplet)
            return;
        // The level soft-resets only when no grid mover is left, so with several movers a single
        // death is not enough.
        if(GridMover.AllGridMovers.Count <= 0)
        {
            SoftResetLevel(true);
        }
    }

    /// <summary>
    /// Keeps the built level and only respawns the player and soft-resets the level modifiers.
    /// runLevelStart decides whether OnLevelStart listeners run again. The call is ignored while a
    /// build animation plays.
    /// </summary>
    public void SoftResetLevel(bool runLevelStart)
    {
        if (building)
            return;
        DestroyPlayers();
        GridMover.AllGridMovers.Clear();
        SpawnPlayer(true);
        LevelCreator.Instance.SoftRestModfiers();
        if(OnLevelStart != null && runLevelStart)
        {
            OnLevelStart();
        }
        GameEventHandler.OnPlayerDie(GameState.CurrentLevelIndex);
    }

    public void ApplyZoom(NodeSetInfo nodeInfo)
    {
        // Takes the larger of the two scaled level dimensions so the level fits both ways. For
        // example, downscale factors of 0.2 with a 10 by 4 level give 2.0 and 0.8, so Scale
        // becomes 0.5.
        float wRatio = aspectRatioScale[indexARS].DownScaleWidth * nodeInfo.LevelWidth;
        float hRatio = aspectRatioScale[indexARS].DownScaleHeight * nodeInfo.LevelHeight;
        float bestScale = wRatio > hRatio ? wRatio : hRatio;
        scaleController.Scale = (1.0f / bestScale);
    }

    public void LevelComplete()
    {
        levelComplet = true;
        // The save state is marked completed and saved before the reverse build animation starts.
        GameState.CurrentLevelSaveState.Completed = true;
        GameState.CurrentWorld.SaveLevelSaveState(GameState.CurrentLevelSaveState, hasWorld);
        
        GetStartNodeModifier.RevsePlayBuildAnimations(() => 
        {
            GameEventHandler.OnLevelComplete(GameState.CurrentLevelIndex);
            if (hasWorld)
            {
                if (OnLevelComplet != null)
                {
                    OnLevelComplet(GameState.CurrentWorldIndex, GameState.CurrentLevelIndex, EndGame);
                }
                else
                {
                    EndGame();
                }
            }
            bool worldBase = hasWorld;
            for (int i = 0; i < softGameModifier.Length; i++)
            {
                softGameModifier[i].CleanUp();
            }

            // In tutorial mode, play goes to the next tutorial level, or the tutorial ends after
            // the last one. With 3 levels, index 1 advances to 2 and index 2 ends the tutorial.
            if (!worldBase)
            {
                if (GameState.CurrentLevelIndex + 1 < GameState.CurrentWorld.AmountOfLevels())
                {
                    NextLevel();
                }
                else
                {
                    EndGameTutorial();
                }
            }
        });
    }

    /// <summary>
    /// Marks the level as won and notifies OnLevelWon. Saving and teardown happen separately in
    /// LevelComplete.
    /// </summary>
    public void PreWin()
    {
        LevelWon = true;
        RunOnlevelWon();
    }


    /// <summary>
    /// For the rigid tutorial.
    /// </summary>            
    public void StartTutorial()
    {
        GameState.SetTutorialWorld();
        hasWorld = false;
        StartUpGame(0);
        // Set after StartUpGame, which would otherwise leave the back button on EndGame.
        UIHandler.Instance.BackButtonAction = EndGameTutorial;
    }

    /// <summary>
    /// Runs the start node's build animation with building set, so soft resets are refused until it
    /// ends and endAction has run.
    /// </summary>
    public void BuildLevel(System.Action endAction)
    {
        building = true;
        startNodeModifier.PlayBuildAnimations(() => {
            endAction();
            building = false;
        });
    }

    void RunOnlevelWon()
    {
        if (OnLevelWon != null)
        {
            OnLevelWon();
        }
    }

    void RunOnLevelIndexChanged(int newLevel)
    {
        if(OnLevelIndexChanged != null)
        {
            OnLevelIndexChanged(newLevel);
        }
    }

}
