/*
 * Contracts for the pluggable parts of an edge: hooks for a GridMover entering, updating and
 * leaving, keyed by a memory slot, plus animation, construction, navigator handling, per-t actions
 * and two-way module switching.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EdgeBehaviour
{
    public interface IEdgeInteractioEnter
    {
        /// <summary>
        /// edgeMemoryLocation is the slot where the enter handler stored its memory; the same
        /// number must be passed to OnUpdate and OnExit for that mover.
        /// </summary>
        void OnGridMoverEnter(out Edge edge, out int edgeMemoryLocation, GridMover gridMover);
    }

    public interface IEdgeInteractioExit
    {
        void OnExit(GridMover gridMover, int edgeMemoryLocation);
    }

    public interface IEdgeInteractioUpdate
    {
        void OnUpdate(GridMover gridMover, int edgeMemoryLocation);
    }

    public interface IEdgeAnimation
    {
        bool IsBuilded { get; set; }
        bool IsBuilding { get; set; }
        void PlayBuildAnimation(Vector3 startPoint, Vector3 endPoint, Action<Edge> endEvent = null);
        void PlayDeconstructionAnimation(Action<Edge> endEvent = null);
        void AbortCurrentAnimation();
    }

    public interface IEdgeConstruction
    {
        void Construct();
        void Destroy();
        void Visable(bool isVisable);
    }

    public interface IEdgeNavigater
    {
        void OnNavigaterEnter(Navigator navigater, ref Queue<INavigatorAction> actionQueue, Node fromNode, NavigatorMoveList moveList, bool last);
    }

    public interface IActionAtT<M>
    {
        void ActionAtT(float t, M edgeMemory, bool loopDone, GridMover gridMover);
    }

    public interface ISwicthModule
    {
        /// <summary>
        /// true selects the second module, false the first.
        /// </summary>
        void SwitchModule(bool second);
    }
}
