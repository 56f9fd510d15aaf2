/// <summary>
/// How UserDataManager.SetInt treats an existing value.
/// </summary>
public enum ValueSetMode
{
    Overwrite,
    Minimum,
    Maximum
}
