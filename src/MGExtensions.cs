/// <summary>
/// The framework's extension methods live here; the game's scripts import it but call none of them.
/// </summary>
namespace MGExtensions
{
}
