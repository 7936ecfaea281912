/*
 * Per-entry edge state: lerp endpoints and t values; the parameterless constructor satisfies
 * new().
 */
using UnityEngine;

namespace EdgeBehaviour
{
    public class StandardEdgeMemory
    {
        public float lastT;
        public float currentT;
        public Vector3 startLerpPostion;
        public Vector3 endLerpPostion;

        public StandardEdgeMemory() { }
    }
}
