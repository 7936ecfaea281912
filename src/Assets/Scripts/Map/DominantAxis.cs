/// <summary>
/// Which axis dominates: horizontal, vertical or neither.
/// </summary>
public enum DominantAxis
{
    None,
    Horizontal,
    Vertical
}
