/*
 * Reads 8-bit palette indices, one byte per pixel, for ConfigSet's bilinear sampler, using the
 * image's own palette.
 */
using global::MivaFen.Content;
using global::MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class NetworkDesigner : global::MivaFen.Render.Xamarin.Mac.ConfigSet
	{
		internal NetworkDesigner(global::MivaFen.Content.PdfVisualImage image, global::MivaFen.Render.Xamarin.Mac.Project transform, byte opacity)
			: base(image, transform, image.Palette, opacity)
		{
			base.versionDisposed = 1;
		}

		internal override int QuoteImage(int x, int y)
		{
			// y has already been flipped and clamped by ConfigSet.
			return ((PdfImageStream)currentPropStore.ImageStream).Strips[0][y * currentPropStore.Width + x];
		}
	}
}
