/*
 * Sets up a level's start node with standard modules and remembers it, then drives a build cascade
 * out from it: each finished node animation starts its unbuilt edges, and each finished edge
 * starts its unbuilt end nodes. Every started item is pushed on a stack with its time since the
 * cascade began, so RevsePlayBuildAnimations can deconstruct them in reverse with the same
 * spacing. The build end action fires at most once, when a callback starts nothing new and nothing
 * in the level is still building.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NodeModules;
using UnityEngine;

[CreateAssetMenu(menuName = "NodeStuff/NodeModifier/Start")]
public class StartNodeModifier : BuildInNodeModifierBase
{    
    [SerializeField]
    private float waitBeforeEndLevel;

    private Node _currentStartNode;

    public Node CurrentStartNode { get { return _currentStartNode; } }

    public override void SetupNodeModifier(
        Node node,
        out INodeEnterInteractionInterface enter,
        out INodeAnimation animation,
        out INodeConstruction construction,
        out INodeNavigater navigater)
    {
        // PlayBuildAnimations starts from this node, so SetupNodeModifier must run first.
        _currentStartNode = node;
        enter = new NodeStandardEnter(node);
        animation = new NodeStandardAnimation(
            node, 
            spawnAnimation, 
            destoryAnimation,
            buildAnimation,
            deconstructionAnimation,
            edgeBuildOffset);
        construction = new NodeStandardConstruction(
            node,
            nodeColor,
            glowObjectPrefab,
            nodeSprite,
            nodeScale,
            nodeSortingOrder);

        navigater = new NodeStandardNavigater(node);
    }

    private class BuildStackItem
    {
        public float time;
        

        private Node node;
        private Edge edge;
        private bool nodebased;

        public BuildStackItem(float time, Node node)
        {
            this.time = time;
            this.node = node;
            nodebased = true;
        }

        public BuildStackItem(float time, Edge edge)
        {
            this.time = time;
            this.edge = edge;
            nodebased = false;
        }
        

        public void PlayAnimation()
        {
            if (nodebased)
            {
                node.AnimationModule.PlayDeconstructionAnimation(null);
            }
            else
            {
                edge.AnimationModule.PlayDeconstructionAnimation(null);
            }
        }
    }

    int buildGridObject;
    Stack<BuildStackItem> buildStack;
    System.Action buildEndAction;
    float startTime;
    /// <summary>
    /// Resets the record and clock, pushes the start node at time 0 and plays its build animation
    /// with BuildCascade(Node) as callback.
    /// </summary>
    public void PlayBuildAnimations(Action endAction)
    {
        buildGridObject = 1;
        buildEndAction = endAction;
        startTime = Time.time;
        buildStack = new Stack<BuildStackItem>();
        _currentStartNode.ConstructionModule.Visable(true);
        _currentStartNode.AnimationModule.IsBuilded = true;
        buildStack.Push(new BuildStackItem(Time.time - startTime, _currentStartNode));
        _currentStartNode.AnimationModule.PlayBuildAnimation(BuildCascade);
    }

    public void RevsePlayBuildAnimations(Action endAction)
    {
        // Run through GameHandler because a ScriptableObject is not a MonoBehaviour and cannot
        // start coroutines; PlayBuildAnimations must have filled the stack first.
        GameHandler.Instance.StartCoroutine(RevseStuff(endAction));
    }

    /// <summary>
    /// Callback when a node's build animation ends: clears its building flag, then starts every
    /// non-null edge not yet built.
    /// </summary>
    private void BuildCascade(Node node)
    {
        bool something = false;
        node.AnimationModule.IsBuilding = false;
        for(int i = 0; i < node.Edges.Length;i++)
        {
            Edge e = node.Edges[i];

            if (e == null)
                continue;

            // The built flag is set before each animation starts, so an edge reached from both
            // ends is started only once.
            if (e.AnimationModule.IsBuilded)
                continue;

            Vector3 startPoint = Vector3.one;

            // The edge index picks the side; the edge grows from a point GetEdgeBuildOffset times
            // ControlScale from the node centre, e.g. offset 0.5 and scale 2 give one unit left of
            // the node for index 0.
            switch(i)
            {
                case 0: // west
                    startPoint = node.AnimationModule.GetEdgeBuildOffset * node.ControlScale * Vector3.left + node.Position;
                    break;
                case 1: // north
                    startPoint = node.AnimationModule.GetEdgeBuildOffset * node.ControlScale * Vector3.up + node.Position;
                    break;
                case 2: // east
                    startPoint = node.AnimationModule.GetEdgeBuildOffset * node.ControlScale * Vector3.right + node.Position;
                    break;
                case 3: // south
                    startPoint = node.AnimationModule.GetEdgeBuildOffset * node.ControlScale * Vector3.down + node.Position;
                    break;
            }
                
            e.AnimationModule.IsBuilded = true;
            e.ConstructionModule.Visable(true);
            something = true;
            buildStack.Push(new BuildStackItem(Time.time - startTime, e));
            e.AnimationModule.PlayBuildAnimation(startPoint, e.transform.position, BuildCascade);
        }

        // Nulling buildEndAction after the call keeps branches that finish later from firing it
        // again.
        if(!something && CheckIsLast())
        {
            if(buildEndAction != null)
            {
                buildEndAction();
                buildEndAction = null;
            }
        }
    }

    private void BuildCascade(Edge edge)
    {
        bool something = false;
        edge.AnimationModule.IsBuilding = false;
        if(edge.Node1 != null && !edge.Node1.AnimationModule.IsBuilded)
        {
            edge.Node1.ConstructionModule.Visable(true);
            edge.Node1.AnimationModule.IsBuilded = true;
            // IsBuilding keeps CheckIsLast treating this node as active until BuildCascade(Node)
            // clears it.
            edge.Node1.AnimationModule.IsBuilding = true;
            something = true;
            buildStack.Push(new BuildStackItem(Time.time - startTime, edge.Node1));
            edge.Node1.AnimationModule.PlayBuildAnimation(BuildCascade);
        }

        if (edge.Node2 != null && !edge.Node2.AnimationModule.IsBuilded)
        {
            edge.Node2.ConstructionModule.Visable(true);
            edge.Node2.AnimationModule.IsBuilded = true;
            edge.Node2.AnimationModule.IsBuilding = true;
            something = true;
            buildStack.Push(new BuildStackItem(Time.time - startTime, edge.Node2));
            edge.Node2.AnimationModule.PlayBuildAnimation(BuildCascade);
        }
        if (!something && CheckIsLast())
        {
            if (buildEndAction != null)
            {
                buildEndAction();
                buildEndAction = null;
            }
        }
    }

    /// <summary>
    /// False while no game is playing; otherwise true only if no node in the level grid and no edge
    /// has IsBuilding set.
    /// </summary>
    private bool CheckIsLast()
    {
        if (!GameHandler.Instance.GamePlaying)
            return false;

        Node n;
        Node[,] nodes = GameHandler.Instance.GameState.CurrentLevelInstance.Nodes;
        for (int x = 0, xmax = nodes.GetLength(0); x < xmax;++x)
        {
            for (int y = 0, ymax = nodes.GetLength(1); y < ymax; ++y)
            {
                n = nodes[x, y];
                if (n.AnimationModule.IsBuilding)
                    return false;
            }
        }


        foreach (Edge e in GameHandler.Instance.GameState.CurrentLevelInstance.Edges)
        {
            if (e.AnimationModule.IsBuilding)
                return false;
        }
        
        return true;
    }

    private IEnumerator RevseStuff(Action endAction)
    {
        float startTime = Time.time;
        // Items were pushed in time order, so the top holds the latest time and the clock runs
        // down from it.
        float time = buildStack.Peek().time;

        float currentTime = time;

        while(buildStack.Count > 0)
        {
            currentTime = time - (Time.time - startTime);

            // Each frame pops every item whose time has been reached, e.g. items at 0, 0.5 and 1.2
            // s come down at about 0, 0.7 and 1.2 s elapsed.
            while(buildStack.Count > 0 && buildStack.Peek().time >= currentTime)
            {
                buildStack.Pop().PlayAnimation();
            }

            yield return null;
        }

        // After the last item starts deconstructing, waits waitBeforeEndLevel seconds before
        // endAction.
        yield return new WaitForSeconds(waitBeforeEndLevel);

        if(endAction != null)
        {
            endAction();
        }
    }
}
