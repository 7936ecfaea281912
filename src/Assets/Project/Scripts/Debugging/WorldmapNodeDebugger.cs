/*
 * Debug helper for a map node on the same GameObject. It colours the node's sprite by its state
 * and recolours it whenever the parent map reports a node update. SetClickAction swaps the node's
 * button action for a debug action. Reset restores TryEnterLevel and the colour captured on
 * enable. Listener registration in OnEnable is paired with removal in OnDisable.
 */
using UnityEngine;

namespace SequenceWorldMap.Debugging
{
    public class WorldmapNodeDebugger : MonoBehaviour
    {
        private MapNode _node;
        private Color _startColor;
        private SpriteRenderer _renderer;

        private void OnEnable()
        {
            _node = GetComponent<MapNode>();
            _renderer = _node.GetComponent<SpriteRenderer>();
            // The start colour is captured before SetupDebugColors recolours the sprite. On a
            // later re-enable, this captures whatever colour is then on the renderer.
            _startColor = _renderer.color;
            _node.ParentMap.AddNodeUpdateListener(SetupDebugColors);
            SetupDebugColors();
        }

        private void OnDisable()
        {
            _node.ParentMap.RemodeNodeUpdateListener(SetupDebugColors);
        }

        public void Reset()
        {
            _node.SetButtonAction(_node.TryEnterLevel);
            SetColor(_startColor);
        }

        /// <summary>
        /// Any value not matched in the switch leaves the current button action in place.
        /// </summary>
        public void SetClickAction(WorldmapNodeDebugClickAction action)
        {
            switch (action)
            {
                case WorldmapNodeDebugClickAction.EnterLevel:
                    _node.SetButtonAction(DebugEnterLevel);
                    break;
                case WorldmapNodeDebugClickAction.Report:
                    _node.SetButtonAction(DebugReport);
                    break;
                case WorldmapNodeDebugClickAction.Unlock:
                    _node.SetButtonAction(DebugUnlock);
                    break;
                case WorldmapNodeDebugClickAction.Complete:
                    _node.SetButtonAction(DebugComplete);
                    break;
                case WorldmapNodeDebugClickAction.NormalInteraction:
                    _node.SetButtonAction(DebugNormalInteraction);
                    break;
            }
        }

        private void DebugReport()
        {
            // Neighbour names are joined with no separator.
            string neighbours = string.Empty;
            foreach (MapNode neighbour in _node.NeighbourNodeList)
            {
                neighbours += neighbour.name;
            }

            Debug.Log("Index: " + _node.LevelIndex
                      + "\nLock: " + _node.Lock.GetType()
                      + "\nNode Position: " + _node.NodePosition.ToString()
                      + "\nGrid Position: " + _node.GridPosition.ToString()
                      + "\nWorldMap: " + _node.ParentMap.name
                      + "\nUnlocked: " + _node.IsUnlocked
                      + "\nCompleted: " + _node.LevelState.Completed
                      + "\nIs Startnode: " + _node.IsStartNode
                      + "\nIs EndNode: " + _node.IsEndNode
                      + "\nNeighbours: " + neighbours
                      + "\nHasReward: " + _node.HasReward);
        }

        private void DebugUnlock()
        {
            // Replacing the lock with LockNone unlocks the node.
            _node.SetLock(new LockNone());
        }

        private void DebugEnterLevel()
        {
            // Records this node, its map and its renderer in ZoomOutMaster's static fields before
            // starting the level by its index.
            ZoomOutMaster.lastUsedMapNode = _node;
            ZoomOutMaster.lastUsedMap = _node.ParentMap;
            ZoomOutMaster.renderers = new[] { _renderer };
            GameHandler.Instance.StartUpGame(_node.LevelIndex);
        }

        private void DebugComplete()
        {
            // The level index is set first so CurrentLevelSaveState refers to this node's level.
            // The state is then marked completed and saved, and every world is refreshed.
            GameHandler.Instance.GameState.SetLevelIndex(_node.LevelIndex);
            GameHandler.Instance.GameState.CurrentLevelSaveState.Completed = true;
            GameHandler.Instance.GameState.CurrentWorld.SaveLevelSaveState(GameHandler.Instance.GameState.CurrentLevelSaveState, true);
            WorldHandler.Instance.UpdateAllWorlds();
        }

        private void DebugNormalInteraction()
        {
            _node.TryEnterLevel();
        }

        private void SetColor(Color newColor)
        {
            _renderer.color = newColor;
        }

        /// <summary>
        /// The base colour comes from state: grey when locked and not completed, green when
        /// unlocked and not completed, white otherwise. An end node then turns red, or else a start
        /// node turns white. For example, a completed end node ends red.
        /// </summary>
        private void SetupDebugColors()
        {
            if (!_node.IsUnlocked && !_node.IsCompleted)
            {
                SetColor(Color.grey);
            }
            else if (_node.IsUnlocked && !_node.IsCompleted)
            {
                SetColor(Color.green);
            }
            else
            {
                SetColor(Color.white);
            }

            if (_node.IsEndNode)
            {
                SetColor(Color.red);
            }
            else if (_node.IsStartNode)
            {
                SetColor(Color.white);
            }
        }
    }
}
