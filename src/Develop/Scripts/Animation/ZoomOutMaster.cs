/*
 * Static holder for the last map, node and renderers; they must be set before EndGameAnimantion
 * forwards them to the map's zoom-out.
 */
using SequenceWorldMap;
using System;
using UnityEngine;

public static class ZoomOutMaster
{
    public static Map lastUsedMap;
    public static MapNode lastUsedMapNode;
    public static SpriteRenderer[] renderers;

    public static void EndGameAnimantion(Action endAnimationAction)
    {
        

        lastUsedMap.PlayZoomOutAnimation(renderers, lastUsedMapNode.transform, endAnimationAction);
    }
}
