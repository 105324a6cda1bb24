/*
 * Supplies MenuScope's palette indices for 8-bit indexed images, one byte per pixel with the width
 * as stride.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class IconFactory : MenuScope
	{
		internal IconFactory(PdfVisualImage previousOutput, DriveInvoker activeLock, StubInfo lastNames, byte firstColor)
			: base(previousOutput, activeLock,lastNames,previousOutput.Palette, firstColor)
		{
			propStorePosition = 1;
		}

		internal override int CloseContext(int previousOutput, int activeLock)
		{
			// MenuScope passes taps without clamping, so the column and row are clamped to the
			// image here before indexing.
			if (previousOutput < 0)
			{
				previousOutput = 0;
			}
			if (previousOutput >= syncObjectDisposed)
			{
				previousOutput = syncObjectDisposed - 1;
			}
			if (activeLock < 0)
			{
				activeLock = 0;
			}
			if (activeLock >= currentQuery)
			{
				activeLock = currentQuery - 1;
			}
			return logHeader[activeLock * previousAddress.Width + previousOutput];
		}
	}
}
