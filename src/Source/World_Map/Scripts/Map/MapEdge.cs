/*
 * Edge that joins two map nodes and shows as unlocked once either end is completed. When that
 * differs from its starting state, it queues a sprite update animation. It can play its build
 * animation alone or chained into its node's build and idle animations.
 */
using SequenceWorldMap;
using UnityEngine;

namespace SequenceWorldMap
{
    public class MapEdge : MapElement
    {
        [SerializeField]
        private BuildAnimationWorldEdge _edgeBuildAnimation;
        public BuildAnimationWorldEdge BuildAnimation { get { return _edgeBuildAnimation; } }

        public MapNode Node1 { get; private set; }
        public MapNode Node2 { get; private set; }

        public void SetPosition(Vector2 newGridPosition)
        {
            GridPosition = newGridPosition;
        }

        public void SetNode1(MapNode node)
        {
            Node1 = node;
        }
        public void SetNode2(MapNode node)
        {
            Node2 = node;
        }

        /// <summary>
        /// Any node other than Node1 gets Node1 back, including a node this edge does not touch.
        /// </summary>
        public MapNode GetNeighbour(MapNode nodeReference)
        {
           return nodeReference == Node1 ? Node2 : Node1;
        }

        public void UpdateEdge()
        {

            if (Node1.IsCompleted || Node2.IsCompleted)
            {
                // Unlocking from a non-unlocked start keeps the old sprite and queues the edge for
                // the world's sprite update animation. An edge that started unlocked, or has no
                // recorded start state, switches sprite immediately.
                if (StartSpriteStateValue != null && StartSpriteStateValue.MapSpriteStateMatch != SpriteState.Unlocked)
                {
                    SetStateValue(SpriteState.Unlocked, true);
                    WorldHandler.Instance.AddEdgeToSpriteUpdateAnimation(this);
                }
                else
                {
                    SetStateValue(SpriteState.Unlocked, false);
                }

            }
            else
            {
                SetStateValue(SpriteState.Locked, false);
            }

        }
        public void EdgeUnlockAnimation(MapNode parentNode, CoroutineController coroutineController)
        {
            parentNode.StopAllAnimation();
            // When it finishes, the edge build animation starts the node's build animation, which
            // is given StartIdleAnimation as its end action.
            StartCoroutine(BuildAnimation.RunAnimation(coroutineController, transform, delegate { parentNode.StartBuildAnimation(coroutineController, parentNode.StartIdleAnimation); } ));
        }

        public void EdgeAnimation(CoroutineController coroutineController)
        {
            StartCoroutine(BuildAnimation.RunAnimation(coroutineController, transform, null));
        }

        public void Report()
        {
            Debug.Log("Grid Position: " + GridPosition + "\nNode1: " + Node1 + "\nNode2: " + Node2);
        }
    }
}
