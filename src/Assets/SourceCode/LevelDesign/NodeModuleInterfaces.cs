/*
 * Contracts for the pluggable parts of a node, matching the edge ones: an entry hook for a
 * GridMover, build and deconstruction animation with an edge build offset, construction and
 * visibility, navigator handling and a button press animation.
 */
using System;
using System.Collections.Generic;

namespace NodeModules
{
    public interface INodeEnterInteractionInterface
    {
        void OnGridMoverEnter(GridMover gridMover);
    }

    public interface INodeAnimation
    {
        float GetEdgeBuildOffset { get; }
        bool IsBuilded { get; set; }
        bool IsBuilding { get; set; }
        void PlayBuildAnimation(Action<Node> endEvent = null);
        void PlayDeconstructionAnimation(Action<Node> endEvent = null);
        void AbortCurrentAnimation();
    }

    public interface INodeConstruction
    {
        void Construct();
        void Destroy();
        void Visable(bool isVisable);
    }

    public interface INodeNavigater
    {
        void OnNavigaterEnter(Navigator navigater, ref Queue<INavigatorAction> actionQueue, NavigatorMoveList moveList, bool last);
    }

    public interface INodeButtonPressAnimation
    {
        void PlayButtonPressAnimation(Action<Node> endEvent = null);
    }
}
