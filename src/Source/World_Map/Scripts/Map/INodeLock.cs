/*
 * Contract for a lock on a MapNode that is started and updated.
 */
namespace SequenceWorldMap
{
    public interface INodeLock
    {
        void SetParentNode(MapNode newParentNode);
        void StartLock();
        void UpdateLock();
    }
}
