/*
 * Keeps a single reachable handler that spawns sprite grids from a prefab and tracks them in a
 * list. Instance is assigned in Awake, so it is null before that, and the last handler to wake
 * replaces any earlier one. CreateGrid places each new grid at the world origin, runs its Setup
 * and records it; RemoveGrid only drops a grid from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace SequenceWorldMap
{
    public class SpriteGridHandler : MonoBehaviour
    {
        #region data

        [SerializeField] private GameObject spriteGridPrefab;

        #endregion
        #region data - settings
        [SerializeField] private bool _setManualGridSize;
        
        [SerializeField] private Vector2 _gridElementSize;
        [SerializeField] private Vector2 _gridElementOffset;
        #endregion
        public bool SetManualGridSize { get { return _setManualGridSize; } }
        public Vector2 GridElementSize { get { return _gridElementSize; } }
        public Vector2 GridElementOffset { get { return _gridElementOffset; } }


        #region data - globals
        private static SpriteGridHandler _instance;

        public static SpriteGridHandler Instance { get { return _instance; } }
        #endregion

        #region data - instantiatedGrids
        private List<SpriteGrid> _spriteGrids = new List<SpriteGrid>();

        public List<SpriteGrid> SpriteGrids { get { return _spriteGrids; } }
        #endregion

        #region utilities

        public SpriteGrid CreateGrid(int columnCount, int rowCount, GameObject nodeSprite, GameObject edgeSprite)
        {
            // The prefab must carry a SpriteGrid component, or GetComponent returns null and the
            // next line throws.
            var grid = Instantiate(spriteGridPrefab).GetComponent<SpriteGrid>();
            grid.transform.position = Vector2.zero;
            grid.Setup(columnCount, rowCount, nodeSprite, edgeSprite);

            _spriteGrids.Add(grid);
            return grid;
        }

        /// <summary>
        /// The grid's GameObject is not destroyed here; the caller stays responsible for that.
        /// </summary>
        public void RemoveGrid(SpriteGrid instance)
        {
            for (int i = 0; i < _spriteGrids.Count; i++)
            {
                if (_spriteGrids[i] == instance)
                {
                    _spriteGrids.Remove(instance);
                }
            }
        }
        #endregion

        private void Awake()
        {
            _instance = this;
        }
    }
}
