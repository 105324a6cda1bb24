/*
 * Linked node holding a point and an int tag; the constructor takes posY before x.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ToolboxQueue
	{
		internal double posY;
		internal double x;
		internal int boundY;
		internal ToolboxQueue next;

		internal ToolboxQueue(double posY, double x, int boundY)
		{
			this.posY = posY;
			this.x = x;
			this.boundY = boundY;
		}
	}
}
