/*
 * Holds the world and level chosen for the current play session, plus that level's loaded info,
 * save state, map node and live level object. A world must be set through SetWorldIndex or
 * SetTutorialWorld before SetLevelIndex, because SetLevelIndex reads everything else from
 * CurrentWorld. Outside tutorial mode, each level selection is also saved as the previous level
 * played.
 */
using UnityEngine;
using SequenceWorldMap;

// Summery: Handles data retaining for currently created levels. Keeps track of levels play state, current worlds etc...
public class GameState
{
    int _currentWorldIndex;
    int _currentLevelIndex;
    World _currentWorld;
    NodeSetInfo _currentLevelInfo;
    NodeSet _currentLevelInstance;
    LevelSaveState _currentLevelSaveState;
    PreviousLevelPlayed _previousLevelPlayed;
    MapNode _currentMapNode;
    /// <summary>
    /// Set by SetTutorialWorld and cleared by SetWorldIndex. In tutorial mode, levels have no map
    /// node and are not recorded as the previous level.
    /// </summary>
    bool _tutorialMode = false;

    public int CurrentWorldIndex
    {
        get
        {
            return _currentWorldIndex;
        }
    }

    public int CurrentLevelIndex
    {
        get
        {
            return _currentLevelIndex;
        }
    }

    public World CurrentWorld
    {
        get
        {
            return _currentWorld;
        }
    }

    public NodeSetInfo CurrentLevelInfo
    {
        get
        {
            return _currentLevelInfo;
        }
    }

    public NodeSet CurrentLevelInstance
    {
        get
        {
            return _currentLevelInstance;
        }
    }

    public LevelSaveState CurrentLevelSaveState
    {
        get
        {
            return _currentLevelSaveState;
        }
    }

    public PreviousLevelPlayed PreviousLevelPlayed
    {
        get
        {
            return _previousLevelPlayed;
        }
    }

    public MapNode CurrentMapNode
    {
        get
        {
            return _currentMapNode;
        }
    }

    public void SetWorldIndex(int newIndex)
    {
        _currentWorldIndex = newIndex;
        _currentWorld = WorldHandler.Instance.GetWorld(CurrentWorldIndex);
        _tutorialMode = false;
    }

    public void SetTutorialWorld()
    {
        _currentWorld = WorldHandler.Instance.GetTutorialWorld();
        _tutorialMode = true;
    }

    public void SetLevelIndex(int newIndex)
    {
        // Level info and save state both come from the current world at this index, so a world
        // must already be selected.
        _currentLevelIndex = newIndex;
        _currentLevelInfo = CurrentWorld.GetNodeSetInfo(_currentLevelIndex);
        _currentLevelSaveState = CurrentWorld.LoadLevelSaveState(_currentLevelIndex);
        _currentMapNode = _tutorialMode ? null :CurrentWorld.InstantiatedMap.GetNodeAtIndex(_currentLevelIndex);
        if (!_tutorialMode)
        {
            _previousLevelPlayed = new PreviousLevelPlayed(_currentWorldIndex, _currentLevelIndex);
            SaveHandler.Save(_previousLevelPlayed, "Settings", ".txt", "PreviousLevelPlayed");
        }
    }

    /// <summary>
    /// Holds the NodeSet built by LevelCreator. ClearInstance empties it once that level has been
    /// removed.
    /// </summary>
    public void SetLevelInstance(NodeSet newInstance)
    {
        _currentLevelInstance = newInstance;
    }

    public void ClearInstance()
    {
        _currentLevelInstance = null;
    }
}
