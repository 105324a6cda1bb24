/*
 * Base class with two virtual members: one returns 0, the other does nothing.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class WindowStack
	{
		internal virtual int ViewActivity(ref double wrapperPosition, ref double managerHeader)
		{
			return 0;
		}

		internal virtual void RemoveOptions(int wrapperPosition)
		{
		}
	}
}
