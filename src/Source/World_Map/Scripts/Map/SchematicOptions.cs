/*
 * Settings for a map schematic: grid width and height, a default LockBase and the prefab set to
 * build from, all set only in the constructor.
 */
using UnityEngine;


namespace SequenceWorldMap
{
    public class SchematicOptions
    {

        public SchematicOptions(int width, int height, LockBase defaultLock, MapAssets assets)
        {
            Width = width;
            Height = height;
            DefaultLock = defaultLock;
            MapAssetToUse = assets;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public LockBase DefaultLock { get; private set; }
        public MapAssets MapAssetToUse { get; private set; }
    }
}
