/*
 * Shared scale value. Setting Scale stores it and calls ScaleChange on each registered IScaleable
 * in list order, even when the value is unchanged. Items register through the live ScaleableItems
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScaleController : ScriptableObject
{

    public float Scale { get { return scale; } set { scale = value; foreach(IScaleable item in scaleableItems) {item.ScaleChange(scale); } } }
    public List<IScaleable> ScaleableItems { get { return scaleableItems; } }

    private List<IScaleable> scaleableItems;
    private float scale = 1;
    
    public ScaleController()
    {
        scaleableItems = new List<IScaleable>();
    }
}
