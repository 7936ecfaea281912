/*
 * Serves worlds from a WorldDB prefab and reacts to the end of each level. When GameHandler raises
 * OnLevelEndAfterZoom, it refreshes every world's map. If the level was completed for the first
 * time, it also plays the node sprite-update animation, chaining a world-unlock animation or a
 * reward display after it. MapSwiper input is switched off while these coroutines run and restored
 * by their completion callbacks. Locks and edges are handed to the animation objects through the
 * Add methods, and the D key toggles node debugging.
 */
using UnityEngine;
using System;
using SequenceWorldMap.Debugging;

namespace SequenceWorldMap
{
    /// <summary>
    /// Singleton instance of WorldHandler. Handles controlling the various worlds,
    /// nodes, and tutorial system.
    /// </summary>
    public class WorldHandler : MonoBehaviour {
        #region Inspector Fields
        [SerializeField] private WorldDB _worldDBPrefab = null;

        [SerializeField] private bool _nodeDebugging = false;

        [SerializeField] private WorldUnlockAnimation _worldUnlockAnimation = null;
        /// <summary>
        /// Created anew each time the unlock animation starts, so StopWorldUnlockAnimation is valid
        /// only after that animation has played once.
        /// </summary>
        private CoroutineController _worldUnlockCoroutineController;

        [SerializeField] private MapNodeSpriteUpdateAnimation _mapNodeSpriteUpdateAnimation = null;
        /// <summary>
        /// Follows the same pattern for the sprite-update animation and StopSpriteUpdateAnimation.
        /// </summary>
        private CoroutineController _mapNodeSpriteUpdateCoroutineController;
        #endregion

        private static WorldHandler _instance = null;
        public static WorldHandler Instance
        {
            get
            {
                return _instance;
            }
        }

        public bool NodeDebuggingActive
        {
            get
            {
                return _nodeDebugging;
            }
        }

        void Awake()
        {
            // Each new instance replaces the previous one.
            _instance = this;
            GameHandler.OnLevelEndAfterZoom += UpdateAllWorlds;
        }

        void OnDestroy()
        {
            // Paired with the subscription in Awake so the static event stops calling a destroyed
            // handler.
            GameHandler.OnLevelEndAfterZoom -= UpdateAllWorlds;
        }

        public void ToggleDebug(bool toggle)
        {
            _nodeDebugging = toggle;

            if(toggle == true)
            {
                WorldMapNodeDebuggerMaster.Instance.BeginDebuggingWorldAll();
            }
            
            else
            {
                WorldMapNodeDebuggerMaster.Instance.StopDebugging();
            }
        }

        void Update()
        {
            // Releasing the key flips node debugging on or off.
            if (Input.GetKeyUp(KeyCode.D))
            {
                ToggleDebug(_nodeDebugging ? false : true);
            }
        }

        /// <summary>
        /// Gets a world with matching name.
        /// </summary>
        public World GetWorld(string worldName)
        {
            return _worldDBPrefab.GetWorld(worldName);
        }

        /// <summary>
        /// Gets a world at a specific index (Must be within the range of 0 - (total world - 1)
        /// </summary>
        public World GetWorld(int index)
        {
            return _worldDBPrefab.GetWorld(index);
        }

        public World[] GetAllWorlds()
        {
            return _worldDBPrefab.GetAllWorlds();
        }

        public int GetTotalWorldCount()
        {
            return _worldDBPrefab.GetAllWorlds().Length;
        }

        public World GetTutorialWorld()
        {
            return _worldDBPrefab.GetTutorialWorld();
        }

        public void RemoveWorldSaves()
        {
            SaveHandler.Nuke();
        }

        /// <summary>
        /// Refilled on every UpdateAllWorlds call.
        /// </summary>
        World[] _worlds;
        LevelSaveState _currentSaveState;

        /// <summary>
        /// Updates the rewards, locks, and nodes in all worlds.
        /// </summary>
        public void UpdateAllWorlds()
        {
            _worlds = GetAllWorlds();
            _currentSaveState = GameHandler.Instance.GameState.CurrentLevelSaveState;
            foreach (World world in _worlds)
            {
                world.InstantiatedMap.UpdateElements();
            }

            // Animations play only on a first completion. A queued world unlock takes priority
            // over unclaimed rewards, and the sprite-update animation always runs first, with the
            // chosen action as its end callback.
            if (_currentSaveState.Completed && !_currentSaveState.PreviouslyCompleted)
            {
                //World Unlock Animation
                if (_worldUnlockAnimation.HasQueuedLocks())
                {
                    PlaySpriteUpdateAnimation(PlayWorldUnlockAnimation);
                }

                //Reward Unlock Animation
                else if (RewardHandler.Instance.HasUnclaimedRewards())
                {
                    PlaySpriteUpdateAnimation(RewardHandler.Instance.DisplayReward);
                }

                //No Animation
                else
                {
                    PlaySpriteUpdateAnimation();
                }
            }

            // Marking happens after the check above, so this call still plays the first-completion
            // animations. It also runs when the level was not completed.
            if (!_currentSaveState.PreviouslyCompleted)
            {
                GameHandler.Instance.GameState.CurrentWorld.MarkPreviouslyCompleted(_currentSaveState);
            }
        }

        public void AddLockToWorldUnlockAnimation(LockSpecific nodeLock)
        {
            _worldUnlockAnimation.EnqueueLock(nodeLock);
        }

        void PlayWorldUnlockAnimation()
        {
            MapSwiper.AcceptInput = false;
            _worldUnlockCoroutineController = new CoroutineController();
            // Input comes back only when the unlock coroutine invokes its callback.
            StartCoroutine(
                _worldUnlockAnimation
                .UnlockAnimationCoroutine(_worldUnlockCoroutineController,
                () => MapSwiper.AcceptInput = true)
                );
        }

        public void StopWorldUnlockAnimation()
        {
            _worldUnlockCoroutineController.Stop();
        }

        public void AddLockToSpriteUpdateAnimation(LockBase lockToUnlock)
        {
            _mapNodeSpriteUpdateAnimation.LocksToUnlock.Add(lockToUnlock);
        }

        public void AddEdgeToSpriteUpdateAnimation(MapEdge edgeToAnimate)
        {
            _mapNodeSpriteUpdateAnimation.MapEdges.Enqueue(edgeToAnimate);
        }

        /// <summary>
        /// Stores the current node for the animation, blocks swiping and starts RunAnimation. On
        /// completion, input is restored before endAction runs, and PlayWorldUnlockAnimation then
        /// blocks input again for its own run.
        /// </summary>
        void PlaySpriteUpdateAnimation(Action endAction = null)
        {
            _mapNodeSpriteUpdateAnimation.SetCurrentMapNode(GameHandler.Instance.GameState.CurrentMapNode);
            _mapNodeSpriteUpdateCoroutineController = new CoroutineController();
            
            MapSwiper.AcceptInput = false;
            StartCoroutine(
                _mapNodeSpriteUpdateAnimation.RunAnimation(
                _mapNodeSpriteUpdateCoroutineController,
                transform,
                () =>
                {
                    MapSwiper.AcceptInput = true;
                    if(endAction != null)
                    {
                        endAction();
                    }
                }
                ));
        }

        public void StopSpriteUpdateAnimation()
        {
            _mapNodeSpriteUpdateCoroutineController.Stop();
        }
    }
}
