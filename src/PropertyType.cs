/// <summary>
/// How a ShaderProperty's value is applied.
/// </summary>
public enum PropertyType
{
    Float,
    Integer
}
