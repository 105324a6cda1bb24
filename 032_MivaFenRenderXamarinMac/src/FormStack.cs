/*
 * Holds two floats and an int. Both constructors are private, so only code inside this class can
 * create instances.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class FormStack
	{
		internal float nextData;

		internal float pathCache;

		internal int managerAvailable;

		private FormStack()
		{
		}

		private FormStack(float nextData, float pathCache, int managerAvailable = 0)
		{
			this.nextData = nextData;
			this.pathCache = pathCache;
			this.managerAvailable = managerAvailable;
		}
	}
}
