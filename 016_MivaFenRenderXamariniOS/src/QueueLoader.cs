/*
 * One coverage run: absolute start x, pixel count and buffer-relative start x.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class QueueLoader
	{
		internal int nodeInitialized;

		internal int nextData;

		internal int childId;

		internal QueueLoader()
		{
		}
	}
}
