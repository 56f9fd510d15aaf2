// Stand-in for the Master Audio package (namespace DarkTonic.MasterAudio): the game's code imports the namespace but calls nothing in it.
namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
	}
}
