/*
 * Node modifier for end nodes that share two counters: a required count, raised once for each node
 * set up, and a second count. Every MultiWinEnter receives both counters. InputCommand zeroes both
 * counters and empties the behaviour list, and each SetupNodeModifier call adds one node and its
 * behaviour. SoftReset and CleanUp zero the counters in place.
 */
using Nodes;
using NodeModules;
using System.Collections.Generic;
using UnityEngine;

public class MultiEndModifier : BaseNodeModifier
{
    [SerializeField]
    private float rotationSpeed;
    /// <summary>
    /// These RefStruct objects are created once and only their Value changes. Every MultiWinEnter
    /// therefore keeps the same shared counters across resets; replacing the objects would cut
    /// existing behaviours off from them.
    /// </summary>
    private RefStruct<int> requiredEndNodeCount = new RefStruct<int>(); 
    private RefStruct<int> endNodeCount = new RefStruct<int>();
    private List<MultiWinEnter> multiEndNodeBehaviours = new List<MultiWinEnter>();

    public override NodeModifierLink[] InputCommand(string comand)
    {
        requiredEndNodeCount.Value = 0;
        endNodeCount.Value = 0;
        multiEndNodeBehaviours.Clear();
        multiEndNodeBehaviours = new List<MultiWinEnter>();


        // The link is keyed by the command's first character, so the command must not be empty.
        return new NodeModifierLink[] { new NodeModifierLink(comand[0], nodeColor, this) };
    }

    public override void SetupNodeModifier(Node node, Color color, char charKey, out INodeEnterInteractionInterface enter, out INodeAnimation animation, out INodeConstruction construction, out INodeNavigater navigater)
    {
        // The required count equals the number of nodes set up since the last InputCommand; three
        // end nodes give 3.
        requiredEndNodeCount.Value++;
        var endNodeBehaviour = new MultiWinEnter(node, endNodeCount, requiredEndNodeCount);
        multiEndNodeBehaviours.Add(endNodeBehaviour);
        enter = endNodeBehaviour;

        animation = new NodeStandardAnimation(node, spawnAnimation, destoryAnimation, buildAnimation, deconstructionAnimation, edgeBuildOffset);
        var glowObject = Object.Instantiate(glowObjectPrefab.gameObject);
        construction = new NodeConstructionWithRotation(node, color, glowObject.GetComponent<GlowObject>(), nodeSprite, nodeScale, nodeSortingOrder, rotationSpeed);
        navigater = new NodeStandardNavigater(node);
    }

    /// <summary>
    /// SoftReset keeps the required count and the behaviour list, so the nodes already set up stay
    /// in place.
    /// </summary>
    public override void SoftReset()
    {
        endNodeCount.Value = 0;
        foreach (var behaviour in multiEndNodeBehaviours)
        {
            behaviour.Reset();
        }
    }

    public override void CleanUp()
    {
        requiredEndNodeCount.Value = 0;
        endNodeCount.Value = 0;
        multiEndNodeBehaviours.Clear();
    }
}
