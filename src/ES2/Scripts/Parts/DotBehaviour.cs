/*
 * Holds a sprite renderer and a transform as public fields.
 */
using UnityEngine;

public class DotBehaviour : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Transform transform;
}
