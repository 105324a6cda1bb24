/*
 * Looks up the value stored for an image position in an image with one byte per pixel; the image's
 * palette is passed to the base constructor.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class GroupStream : MenuItemScope
	{
		internal GroupStream(PdfVisualImage activeValues, NetworkContext urlDisposed, IconAttribute keywordsMap, byte versionSet) : base(activeValues, urlDisposed, keywordsMap, activeValues.Palette, versionSet)
		{
			reasonHeader = 1;
		}

		internal override int GenerateDeployment(int activeValues, int urlDisposed)
		{
			if (activeValues < 0)
			{
				activeValues = 0;
			}
			// Out-of-range coordinates are clamped to childReason and queryInstance. idCollection
			// is then indexed with rootSession.Width as the row stride.
			if (activeValues >= childReason)
			{
				activeValues = childReason - 1;
			}
			if (urlDisposed < 0)
			{
				urlDisposed = 0;
			}
			if (urlDisposed >= queryInstance)
			{
				urlDisposed = queryInstance - 1;
			}
			return idCollection[urlDisposed * rootSession.Width + activeValues];
		}
	};
}
