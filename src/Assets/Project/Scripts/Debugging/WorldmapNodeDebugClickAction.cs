/*
 * What a click on a world map node does while debugging.
 */
namespace SequenceWorldMap.Debugging
{
    public enum WorldmapNodeDebugClickAction
    {
        NormalInteraction,
        EnterLevel,
        Report,
        Unlock,
        Complete
    }
}
