/*
 * Places a map's sprites in a grid of alternating node and edge cells centred on this object.
 * Setup must run first to store the counts and the two reference sprites. AddSprite parents each
 * sprite in row-major order. One of the two Build methods then works out the cell sizes, positions
 * every sprite and sets GridWidth and GridHeight. Even-indexed columns and rows are node cells;
 * odd ones are edge cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SequenceWorldMap
{
    /// <summary>
    /// Lays out a map's sprites (added row by row, column by column) in a grid centered on this transform.
    /// Row 0 is the bottom row.
    /// </summary>
    public class SpriteGrid : MonoBehaviour
    {
        private int _columnCount;
        private int _rowCount;
        private GameObject _nodeSprite;
        private GameObject _edgeSprite;
        private List<GameObject> _sprites = new List<GameObject>();

        public float GridWidth { get; private set; }
        public float GridHeight { get; private set; }

        public void Setup(int columnCount, int rowCount, GameObject nodeSprite, GameObject edgeSprite)
        {
            _columnCount = columnCount;
            _rowCount = rowCount;
            _nodeSprite = nodeSprite;
            _edgeSprite = edgeSprite;
        }

        public void AddSprite(GameObject sprite)
        {
            sprite.transform.SetParent(transform, false);
            _sprites.Add(sprite);
        }

        /// <summary>
        /// Every element gets the handler's element size, with the element offset between them.
        /// </summary>
        public void BuildGridByManualSize()
        {
            Vector2 size = SpriteGridHandler.Instance.GridElementSize;
            Vector2 offset = SpriteGridHandler.Instance.GridElementOffset;
            BuildGrid(size.x, size.x, size.y, size.y, offset);
        }

        /// <summary>
        /// Node columns and rows take the node sprite's size, edge columns and rows the edge sprite's length.
        /// </summary>
        public void BuildGridBySpriteSize()
        {
            Vector3 nodeSize = _nodeSprite.transform.localScale;
            Vector3 edgeSize = _edgeSprite.transform.localScale;
            BuildGrid(nodeSize.x, edgeSize.x, nodeSize.y, edgeSize.x, Vector2.zero);
        }

        /// <summary>
        /// Cell centres are computed per axis, so columns and rows can mix node and edge sizes
        /// independently.
        /// </summary>
        private void BuildGrid(float nodeWidth, float edgeWidth, float nodeHeight, float edgeHeight, Vector2 offset)
        {
            float[] columnX = GetCellCenters(_columnCount, nodeWidth, edgeWidth, offset.x);
            float[] rowY = GetCellCenters(_rowCount, nodeHeight, edgeHeight, offset.y);
            // Full extent of the grid, including the offsets between cells.
            GridWidth = GetLength(_columnCount, nodeWidth, edgeWidth, offset.x);
            GridHeight = GetLength(_rowCount, nodeHeight, edgeHeight, offset.y);

            for (int i = 0; i < _sprites.Count; i++)
            {
                // Sprite i goes to column i % columnCount and row i / columnCount, so sprites are
                // added bottom row first. The sprite count must not exceed columnCount × rowCount.
                _sprites[i].transform.position = transform.position + new Vector3(columnX[i % _columnCount], rowY[i / _columnCount], 0f);
            }
        }

        /// <summary>
        /// Starts at minus half the total length, then steps through alternating node and edge
        /// sizes plus the offset, taking each cell's midpoint. Example: count 3, node 1, edge 2,
        /// offset 0 gives length 4 and centres -1.5, 0, 1.5.
        /// </summary>
        private float[] GetCellCenters(int count, float nodeSize, float edgeSize, float offset)
        {
            float[] centers = new float[count];
            float position = -GetLength(count, nodeSize, edgeSize, offset) * 0.5f;
            for (int i = 0; i < count; i++)
            {
                float size = i % 2 == 0 ? nodeSize : edgeSize;
                centers[i] = position + size * 0.5f;
                position += size + offset;
            }
            return centers;
        }

        /// <summary>
        /// An odd count has one more node cell than edge cells; offsets only sit between
        /// neighbours. Example: count 5 gives 3 nodes, 2 edges and 4 offsets.
        /// </summary>
        private float GetLength(int count, float nodeSize, float edgeSize, float offset)
        {
            int nodeCount = (count + 1) / 2;
            return nodeCount * nodeSize + (count - nodeCount) * edgeSize + (count - 1) * offset;
        }
    }
}
