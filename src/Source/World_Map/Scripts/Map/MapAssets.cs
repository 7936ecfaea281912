/*
 * Serializable set of prefabs, one per kind of map element, held by SchematicOptions.
 */
using UnityEngine;

namespace SequenceWorldMap
{
    [System.Serializable]
    public class MapAssets
    {
        public GameObject Node;
        public GameObject Edge;
        public GameObject Void;
        public GameObject EndNode;
        public GameObject StartNode;
    }
}
