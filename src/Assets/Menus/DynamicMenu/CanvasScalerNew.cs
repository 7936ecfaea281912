/*
 * CanvasScaler subclass that adds no members and behaves exactly like CanvasScaler.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScalerNew : CanvasScaler
{
}
