// Stand-in for the DOTween package (namespace DG.Tweening): the game's code imports the namespace but calls nothing in it.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}
