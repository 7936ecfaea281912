using UnityEngine;

namespace SequenceWorldMap
{
    /// <summary>
    /// A world: its map schematic, the assets its map is built from, and its levels.
    /// Level saves go to "<Name>.txt" under the tag "level_<index>".
    /// </summary>
    public class World : ScriptableObject
    {
        [SerializeField] private string _name;
        [SerializeField] private TextAsset _mapSchematic;
        [SerializeField] private MapAssets _mapAssets;
        [SerializeField] private NodeSetInfo[] _levels;

        public string Name { get { return _name; } }
        public Map InstantiatedMap { get; private set; }

        public NodeSetInfo GetNodeSetInfo(int levelIndex)
        {
            return _levels[levelIndex];
        }

        public int AmountOfLevels()
        {
            return _levels.Length;
        }

        public LevelSaveState LoadLevelSaveState(int levelIndex)
        {
            return SaveHandler.Load(Name, ".txt", "level_" + levelIndex, new LevelSaveState(levelIndex, false, 0, false, false, false));
        }

        public void SaveLevelSaveState(LevelSaveState levelSaveState, bool saveToFile)
        {
            if (saveToFile)
            {
                SaveHandler.Save(levelSaveState, Name, ".txt", "level_" + levelSaveState.LevelIndex);
            }
        }

        /// <summary>
        /// Marks a completed level as previously completed, keeping the rest of what is saved for it.
        /// </summary>
        public void MarkPreviouslyCompleted(LevelSaveState levelSaveState)
        {
            levelSaveState.PreviouslyCompleted = levelSaveState.Completed;
            LevelSaveState savedState = LoadLevelSaveState(levelSaveState.LevelIndex);
            savedState.PreviouslyCompleted = levelSaveState.PreviouslyCompleted;
            SaveLevelSaveState(savedState, true);
        }

        /// <summary>
        /// Builds the world's map from its schematic, replacing the one built before.
        /// </summary>
        public Map RetrieveMap(bool firstTimeSetup)
        {
            if (InstantiatedMap != null)
            {
                SpriteGridHandler.Instance.RemoveGrid(InstantiatedMap.Grid);
                Destroy(InstantiatedMap.gameObject);
            }

            MapSchematic schematic = new SchematicsInterpretor().CreateSchematic(_mapSchematic, _mapAssets);
            InstantiatedMap = new MapCreator().GetMapFromSchematic(schematic, this, firstTimeSetup);
            return InstantiatedMap;
        }
    }
}
