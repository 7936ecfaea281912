/// <summary>
/// Wraps a struct value in a class so holders share one value.
/// </summary>
[System.Serializable]
public class RefStruct<T> where T:struct
{
    private T value;

    public T Value { get => value; set => this.value = value; }
}
