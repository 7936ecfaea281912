/// <summary>
/// A component that responds to a new scale value.
/// </summary>
public interface IScaleable
{
    void ScaleChange(float scale);
}
