/*
 * Pairs a map's options with its string grid; both are set only by the constructor.
 */
using UnityEngine;

namespace SequenceWorldMap
{
    public class MapSchematic
    {
        public MapSchematic(SchematicOptions options, string[,] grid)
        {
            Options = options;
            Grid = grid;
        }

        public SchematicOptions Options { get; private set; }
        public string[,] Grid { get; private set; }

    }
}
