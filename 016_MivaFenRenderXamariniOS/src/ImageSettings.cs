/*
 * Holds two float values and an int. Both constructors are private, so other classes cannot call
 * them.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ImageSettings
	{
		internal float activeValues;
		internal float urlDisposed;
		internal int keywordsMap;

// constructors

		private ImageSettings()
		{
		}

		private ImageSettings(float activeValues, float urlDisposed, int keywordsMap = 0)
		{
			this.activeValues = activeValues;
			this.urlDisposed = urlDisposed;
			this.keywordsMap = keywordsMap;
		}
	};
}
