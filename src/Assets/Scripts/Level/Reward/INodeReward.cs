/// <summary>
/// A reward on a map node: first given its node, then set up, then updated.
/// </summary>
public interface INodeReward
{
    void SetParentNode(SequenceWorldMap.MapNode parentNode);
    void Setup();
    void UpdateReward();
}
