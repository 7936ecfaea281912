using UnityEngine;

// A coloured glow sprite laid on a node or an edge.
public class GlowObject : MonoBehaviour
{
    [SerializeField] private SpriteRenderer glowSpriteRender;

    public SpriteRenderer GlowSpriteRender
    {
        get
        {
            return glowSpriteRender;
        }
    }

    public void StartUp(Color color, Quaternion rotation, Transform parent)
    {
        transform.SetParent(parent, false);
        transform.localRotation = rotation;
        glowSpriteRender.color = color;
    }
}
