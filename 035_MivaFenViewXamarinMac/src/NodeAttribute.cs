/*
 * Holds a pair of integer coordinates, set once by the constructor.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class NodeAttribute
	{
		internal int activeContainer;
		internal int versionToken;
		
		internal NodeAttribute(int x, int y)
		{
			this.activeContainer = x;
			this.versionToken = y;
		}
	}
}
