/*
 * Feeds palette indices stored one byte per pixel, read at y * Width + x from the first strip, to
 * the nearest-neighbour palette renderer, which uses the image's own palette.
 */
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Graphics;

using UIKit;
using CoreGraphics;
using Foundation;


namespace MivaFen.Render.Xamarin.iOS
{
	internal class OutlineConverter : AddinService
	{
		internal OutlineConverter(PdfVisualImage activeValues, NetworkContext urlDisposed, byte keywordsMap)
			: base(activeValues, urlDisposed, activeValues.Palette, keywordsMap)
		{
			reasonHeader = 1;
		}

		internal override int GenerateDeployment(int activeValues, int urlDisposed)
		{
			return (rootSession.ImageStream as PdfImageStream).Strips[0][urlDisposed * rootSession.Width + activeValues];
		}
	}
}
