/// <summary>
/// Log detail of the CALVAVEX wrappers; higher logs more.
/// </summary>
public enum TSMGLogLevel
{
    None,
    Exception,
    ErrorsAndInitialisation,
    Warning,
    Log
}
