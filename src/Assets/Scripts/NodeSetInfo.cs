/*
 * Serializable data for one level: its size, feed strings, modifiers and commands.
 */
using System;

[Serializable]
public class NodeSetInfo
{
    public string[] modifiersStrings;
    public string[] commandStrings;
    public int LevelWidth;
    public int LevelHeight;
    public string NodeFeedString;
    public string EdgeFeedString;
}
