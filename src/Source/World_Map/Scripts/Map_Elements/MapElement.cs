/*
 * Base for map elements such as MapEdge that switches sprite, scale and collider size by
 * SpriteState. SetStateValue picks the matching entry from the serialized list, and
 * SetInitialSpriteStateValue snapshots the current entry so it can be compared later.
 */
using UnityEngine;
using SequenceWorldMap;

public class MapElement : MonoBehaviour
{
    [SerializeField]
    protected SpriteStateValue[] _spriteStateValues;
    [SerializeField]
    private SpriteStateValue _currentVal;
    [SerializeField]
    private BoxCollider2D _boxCollider;

    public Vector2 GridPosition { get; protected set; }
    public SpriteStateValue CurrentSpriteStateValue { get; private set; }

    private SpriteStateValue _startSpriteStateValue;
    public SpriteStateValue StartSpriteStateValue { get { return _startSpriteStateValue; } }

    private SpriteRenderer _spriteRender;
    private Vector3 _prefabScale;

    protected virtual void Awake()
    {
        // Captured before any state change, so a state whose scale sets UsePrefabScale can restore
        // the original scale.
        _prefabScale = transform.localScale ;
        _spriteRender = GetComponent<SpriteRenderer>();
    }

    public void SetInitialSpriteStateValue()
    {
        _startSpriteStateValue = CurrentSpriteStateValue;
    }

    /// <summary>
    /// Takes the first entry that matches newState and ignores the rest; with no match nothing
    /// changes. When suspendSpriteChange is true, only the recorded state changes, and the sprite,
    /// scale and collider are left for a later visual update.
    /// </summary>
    public void SetStateValue(SpriteState newState, bool suspendSpriteChange)
    {
        foreach (SpriteStateValue v in _spriteStateValues)
        {
            if (v.MapSpriteStateMatch == newState)
            {
                CurrentSpriteStateValue = v;
                _currentVal = v;
                if(suspendSpriteChange)
                {
                    return;
                }
                SetScale();
                SetSprite();
                // The collider is optional; elements without one assigned change only sprite and
                // scale.
                if(_boxCollider != null)
                {
                    SetColliderSize();
                }
                return;
            }
        }
    }

    private void SetSprite()
    {
        _spriteRender.sprite = CurrentSpriteStateValue.SpriteToUse;
    }

    private void SetScale()
    {
        transform.localScale = CurrentSpriteStateValue.ScaleValueToUse.UsePrefabScale ? _prefabScale : CurrentSpriteStateValue.ScaleValueToUse.Scale;
    }

    private void SetColliderSize()
    {
        _boxCollider.size = CurrentSpriteStateValue.BoxColliderSize;
    }
}

[System.Serializable]
public class SpriteStateValue
{
    [System.Serializable]
    public class SpriteScaleValue
    {
        public Vector3 Scale;
        /// <summary>
        /// Defaults to true, so Scale is ignored unless this is cleared in the inspector.
        /// </summary>
        public bool UsePrefabScale = true;
    }

    public SpriteState MapSpriteStateMatch;
    public Sprite SpriteToUse;
    public SpriteScaleValue ScaleValueToUse;
    public Vector2 BoxColliderSize;
}
