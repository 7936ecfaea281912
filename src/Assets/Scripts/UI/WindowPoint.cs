/// <summary>
/// Four positions; OrignalPosition, listed first, is the default value.
/// </summary>
public enum WindowPoint { OrignalPosition, Left, Middle, Right }
