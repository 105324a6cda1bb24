/*
 * Reads one byte per pixel from the first strip at y * Width + x, with no clamping in this
 * override.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal  class ProjectInvoker : Partition
	{
		internal ProjectInvoker (PdfVisualImage image, MenuEventArgs mapper, byte alpha) : base (image, mapper, image.Palette, alpha)
		{
			lockAvailable = 1;
		}

		internal override int DisableStub (int x, int y)
		{
			return (nextFilter.ImageStream as PdfImageStream).Strips[0][y * nextFilter.Width + x];
		}
	}
}
