/*
 * Pairs the two edge teleport modules that share one portal character so that each can find its
 * partner.
 */
using NodeModules;
using UnityEngine;

namespace EdgeBehaviour.Portal
{
    public class PortalEdgeLink<M> where M : PortalMemory, new()
    {
        private EdgeTeleportAtT<M> portalNodeOne = null;
        private EdgeTeleportAtT<M> portalNodeTwo = null;
        public PortalEdgeLink()
        {


        }

        /// <summary>
        /// Any caller other than the first registered end gets the first end, and the first end
        /// gets the second.
        /// </summary>
        public EdgeTeleportAtT<M> GetPartner(EdgeTeleportAtT<M> self)
        {
            if (self != portalNodeOne)
                return portalNodeOne;
            else
                return portalNodeTwo;
        }

        /// <summary>
        /// Slots fill in registration order. A third registration changes neither slot and only
        /// logs an error with the current level index.
        /// </summary>
        public void Setup(EdgeTeleportAtT<M> node)
        {
            if (portalNodeOne == null)
                portalNodeOne = node;
            else if (portalNodeTwo == null)
                portalNodeTwo = node;
            else
                Debug.LogError("More then two portal uses the same char at level " + GameHandler.Instance.GameState.CurrentLevelIndex);
        }
    }
}
