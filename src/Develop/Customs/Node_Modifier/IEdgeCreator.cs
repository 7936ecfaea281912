// Marks the assets that create edges (the built-in edge modifiers).
public interface IEdgeCreator
{
}
