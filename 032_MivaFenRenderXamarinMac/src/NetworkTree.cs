/*
 * Supplies one-byte palette indices from the base class's dataCache and passes image.Palette up to
 * BitmapInfo.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class NetworkTree : BitmapInfo
	{

		

		internal NetworkTree(MivaFen.Content.PdfVisualImage image, TemplateInvoker mapper, ReferenceTree reference, byte options)
			: base(image, mapper, reference, image.Palette,  options)
		{

			this.parentWrapper = 1;
		}

		internal override int CheckOptions(int x, int y)
		{
			// Coordinates are clamped to the bounds in captionCount and containerHandle, but the
			// row stride is the image width.
			if (x < 0)
			{
				x = 0;
			}
			if (x >= this.captionCount)
			{
				x = this.captionCount - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= this.containerHandle)
			{
				y = this.containerHandle - 1;
			}
			int index = y * this.cancelToken.Width + x;
			// An index still outside dataCache yields 0.
			if (index < 0 || index >= this.dataCache.Length)
			{
				return 0;
			}
			return this.dataCache[index];
		}
	}
}
