/*
 * Holds one coverage span: absolute start x, pixel count and cover-buffer offset.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class Addin
	{
		public Addin()
		{
		}

		internal int urlPosition;
		internal int containerCache;
		internal int outputAvailable;
	}
}
