/*
 * A path vertex: a point with an int command and a link to the next vertex.
 */
namespace SeldaZo
{
	internal class ActivityProvider : FormLoader
	{
		internal int timerDisposed;
		internal ActivityProvider activePath;

		internal ActivityProvider(double x, double y, int command) : base(x, y)
		{
			this.timerDisposed = command;
		}
	}
}
