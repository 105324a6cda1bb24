/*
 * Holds two float coordinates and an integer flags value; both constructors are private, so only
 * this class can create instances.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class MethodLayout
	{
		internal float activeWindow;
		internal float optionsAvailable;
		internal int handler;

		private MethodLayout()
		{
		}

		private MethodLayout(float x, float y, int flags = 0)
		{
			this.activeWindow = x;
			this.optionsAvailable = y;
			this.handler = flags;
		}
	}
}
