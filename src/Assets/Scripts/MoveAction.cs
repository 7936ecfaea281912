/// <summary>
/// Four move directions along the grid axes, valued 0 to 3.
/// </summary>
public enum MoveAction
{
    XNegative = 0,
    YPositive = 1,
    XPositive = 2,
    YNegative = 3
}
