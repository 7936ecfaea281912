/*
 * A clickable world-map node that ties a level index to a lock, a reward and a saved level state,
 * and sets its sprite and animations from them. Setup builds the neighbour list and makes
 * TryEnterLevel the click action. UpdateNode reloads the save state, updates the lock and reward,
 * then refreshes the sprite. A click runs from OnMouseUpAsButton to TryEnterLevel, which may show
 * an ad before EnterLevel zooms in and starts the level. The build and idle animations share one
 * CoroutineController, and starting either one stops the previous one.
 */
using UnityEngine;
using SequenceWorldMap;
using System.Collections.Generic;


namespace SequenceWorldMap
{
    [System.Serializable]
    public class MapNode : MapElement
    {
        /// <summary>
        /// This flag is static, so clearing it blocks clicks on every node. EnterLevel clears it
        /// for the zoom and sets it again before the level starts.
        /// </summary>
        public static bool acceptInput = true;
        public bool debugMark = false;
        public int LevelIndex { get; private set; }
        public List<MapEdge> connectedEdges;

        public INodeLock Lock { get; private set; }
        public INodeReward Reward { get; private set; }

        public Vector2 NodePosition { get; private set; }

        public Map ParentMap { get; private set; }

        /// <summary>
        /// Only a lock whose exact runtime type is LockNone counts as unlocked, so a subclass of
        /// LockNone reads as locked.
        /// </summary>
        public bool IsUnlocked { get { return Lock.GetType() == typeof(LockNone); } }
        public bool IsCompleted { get { return _levelState.Completed; } }
        /// <summary>
        /// Both a null reward and a NoReward count as no reward.
        /// </summary>
        public bool HasReward { get { return Reward != null ? Reward.GetType() != typeof(NoReward) : false; } }
        public bool IsStartNode { get; private set; }
        public bool IsEndNode { get; private set; }

        [SerializeField]
        private LevelSaveState _levelState;
        public LevelSaveState LevelState { get { return _levelState; } }

        [SerializeField]
        private BuildAnimationWorldNode _buildAnimation;
        public BuildAnimationWorldNode BuildAnimation { get { return _buildAnimation; } }

        [SerializeField]
        private UnlockedNodeIdleAnimation _normalUnlockIdleAnimation;
        public UnlockedNodeIdleAnimation NormalUnlockIdleAnimation { get { return _normalUnlockIdleAnimation; } }
        [SerializeField]
        private UnlockedNodeIdleAnimation _rewardUnlockIdleAnimation;
        public UnlockedNodeIdleAnimation RewardUnlockIdleAnimation { get { return _rewardUnlockIdleAnimation; } }


        private CoroutineController coroutineController;
        public List<MapNode> NeighbourNodeList { get; private set; }

        /// <summary>
        /// Holds one action at a time, because SetButtonAction assigns it rather than adding to it.
        /// </summary>
        private event System.Action _buttonAction;

        protected override void Awake()
        {
            base.Awake();
            connectedEdges = new List<MapEdge>();
        }

        public void Setup(Map parentMap, Vector2 gridPosition, Vector2 nodePosition)
        {
            ParentMap = parentMap;
            GridPosition = gridPosition;
            NodePosition = nodePosition;
            NeighbourNodeList = new List<MapNode>();
            SetButtonAction(TryEnterLevel);
        }

        public void SetLevelIndex(int levelIndex)
        {
            LevelIndex = levelIndex;
        }

        public void SetIsStartNode(bool isStartNode)
        {
            IsStartNode = isStartNode;
        }
        public void SetIsEndNode(bool isEndNode)
        {
            IsEndNode = isEndNode;
        }

        public void SetLock(LockBase newLock)
        {
            Lock = newLock;
            Lock.SetParentNode(this);
        }

        public void SetReward(RewardBase newReward)
        {
            Reward = newReward;
            Reward.SetParentNode(this);
            // Refreshes the sprite at once so the reward shows. Lock must already be set, because
            // the sprite state reads IsUnlocked.
            UpdateSpriteState(false);
        }

        public void TryEnterLevel()
        {
            if (!IsUnlocked)
            {
                return;
            }

            if (!IsCompleted)
            {
                // Only an uncompleted level can bring up the start-level ad. When AdTracker
                // returns true but no ad is ready, the level still starts.
                if (AdTracker.Instance.WatchedFiveAdsAfterIncrement())
                {
                    if (AdsMaster.AdReady(AdsMaster.AdType.StartLevelAd))
                    {
                        // EnterLevel is handed to the ad as its AdWatched callback instead of
                        // being called directly.
                        AdsMaster.ShowAd(AdsMaster.AdType.StartLevelAd, RewardType.None, new AdsMaster.AdWatched(EnterLevel));
                    }
                    else
                    {
                        EnterLevel();
                    }

                }
                else
                {
                    EnterLevel();
                }
            }
            else
            {
                EnterLevel();
            }

        }

        private void EnterLevel()
        {
            // Node clicks, UI events and map swiping stay off for the whole zoom, and the
            // completion callback turns all three back on.
            acceptInput = false;
            UIEvents.acceptInput = false;
            MapSwiper.AcceptInput = false;
            // The map's position and scale are saved so the callback can restore them after the
            // zoom animation.
            Vector3 parentMapStartPosition = ParentMap.transform.position;
            Vector3 parentMapStartScale = ParentMap.transform.localScale;

            List<SpriteRenderer> renders = new List<SpriteRenderer>();
            renders.Add(GetComponent<SpriteRenderer>());


            List<MapNode> nodes = new List<MapNode>();
            List<MapEdge> edges = new List<MapEdge>();

            // Grid cells with both coordinates even hold nodes, and all other cells hold edges. A
            // 7 by 7 window around this node collects both kinds so they animate together. For
            // example, at grid (4,2) the cell (5,2) is looked up as an edge and (6,4) as a node.
            int x = (int)GridPosition.x;
            int y = (int)GridPosition.y;

            for (int i = -3; i <= 3; i++)
            {
                for (int j = -3; j <= 3; j++)
                {
                    if ((i + x) % 2 == 0 && (j + y) % 2 == 0)
                    {
                        nodes.AddIfNotNull(ParentMap.GetNodeAtPosition(i + x, j + y));
                    }
                    else
                    {
                        edges.AddIfNotNull(ParentMap.GetEdgeAtPosition(i + x, j + y));
                    }
                }
            }
            for (int i = 0; i < edges.Count; i++)
            {
                renders.Add(edges[i].GetComponent<SpriteRenderer>());
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                renders.Add(nodes[i].GetComponent<SpriteRenderer>());
            }

            // The original colours are captured so the callback can undo any colour change the
            // zoom makes.
            Color[] startColors = new Color[renders.Count];

            for (int i = 0; i < renders.Count; i++)
            {
                startColors[i] = renders[i].color;
            }



            // These are kept in ZoomOutMaster's static fields so they stay reachable after this
            // method returns.
            ZoomOutMaster.lastUsedMapNode = this;
            ZoomOutMaster.lastUsedMap = ParentMap;
            ZoomOutMaster.renderers = renders.ToArray();

            // The callback first restores the map transform and colours and re-enables input, and
            // only then starts the level at LevelIndex.
            ParentMap.PlayZoomInAnimation(renders.ToArray(), transform, delegate
            {
                ParentMap.transform.position = parentMapStartPosition;
                ParentMap.transform.localScale = parentMapStartScale;
                for (int i = 0; i < renders.Count; i++)
                {
                    renders[i].color = startColors[i];
                }

                acceptInput = true;
                UIEvents.acceptInput = true;
                MapSwiper.AcceptInput = true;
                GameHandler.Instance.StartUpGame(LevelIndex);
            });
        }


        public void OnMouseUpAsButton()
        {
            // A release while a swipe axis is dominant is not treated as a click.
            if (MapSwiper.Instance.DominantSwipeAxis == DominantAxis.None && acceptInput)
            {
                _buttonAction();
            }

        }

        public void SetButtonAction(System.Action buttonAction)
        {
            _buttonAction = buttonAction; 
        }

        public LevelSaveState RetrieveLevelState()
        {
            // Replaces the serialized level state with a fresh load from the world's save data.
            _levelState = ParentMap.ParentWorld.LoadLevelSaveState(LevelIndex);
            return _levelState;
        }

        public void UpdateNode()
        {
            // The state is reloaded first so IsCompleted is current. The lock and reward update
            // before the sprite, which reads both.
            RetrieveLevelState();
            Lock.UpdateLock();
            Reward.UpdateReward();
            UpdateSpriteState(false);
        }

        public void UpdateSpriteState(bool stallIdleAnimation)
        {
            // A completed node shows Completed whatever its lock is. Only an unlocked, uncompleted
            // node gets an idle animation.
            if(!IsUnlocked && !IsCompleted)
            {
                if(HasReward)
                {
                    SetStateValue(SpriteState.HasRewardLocked, false);
                }
                else
                {
                    SetStateValue(SpriteState.Locked, false);
                }

            }
            else if(IsUnlocked && !IsCompleted)
            {
                if(HasReward)
                {
                    SetStateValue(SpriteState.HasRewardUnlocked, false);
                }
                else
                {
                    SetStateValue(SpriteState.Unlocked, false);
                }
                // A caller can pass true to set the unlocked sprite without starting the idle loop
                // yet.
                if(!stallIdleAnimation)
                    StartIdleAnimation();
            }
            else
            {
                SetStateValue(SpriteState.Completed, false);
            }
        }

        public void StartBuildAnimation(CoroutineController controller, System.Action endAction = null)
        {
            // Stops the animation that is running before the caller's controller takes its place.
            if(coroutineController != null)
            {
                coroutineController.Stop();
            }
            coroutineController = controller;
            StartCoroutine(BuildAnimation.RunAnimation(coroutineController, transform, endAction));

    
        }

        public void StartIdleAnimation()
        {

            if (coroutineController != null)
            {
                coroutineController.Stop();
            }
            // Unlike StartBuildAnimation, which takes a controller from the caller, this method
            // creates its own.
            coroutineController = new CoroutineController();

            // Only the Unlocked and HasRewardUnlocked states have idle animations. In any other
            // state the old animation is still stopped and nothing new starts.
            switch (CurrentSpriteStateValue.MapSpriteStateMatch)
            {
                case SpriteState.Unlocked:
                    StartCoroutine(NormalUnlockIdleAnimation.RunAnimation(coroutineController, transform));
                    break;
                case SpriteState.HasRewardUnlocked:
                    StartCoroutine(RewardUnlockIdleAnimation.RunAnimation(coroutineController, transform));
                    break;
            }
        }

        public void StopAllAnimation()
        {
            // Stops whichever build or idle animation the current controller drives.
            if (coroutineController != null)
            {
                coroutineController.Stop();
            }
        }







    }
}
