/// <summary>
/// Dressing of a floor block; only the default is used.
/// </summary>
public enum CUBE_DRESS_TYPE
{
    none
}
