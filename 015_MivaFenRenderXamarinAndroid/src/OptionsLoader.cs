/*
 * Reads one-byte samples of an image that has its own palette. ClonePage indexes the first strip
 * as row * width + column without clamping, so callers must pass in-range coordinates.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	class OptionsLoader: AspectService
	{
		internal OptionsLoader(PdfVisualImage image, DiskStream transform, byte alpha) : 
			base(image, transform, image.Palette, alpha)
		{
			generatorPosition = 1;
		}

		internal override int ClonePage(int tplanex, int tscanlinex)
		{
			byte[] _imagedata = (timerInitialized.ImageStream as PdfImageStream).Strips[0];

			return _imagedata[tscanlinex * timerInitialized.Width + tplanex];
		}
	}
}
