using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Indexed surface builder.
	/// </summary>
	internal class EmulatorSite : BitmapInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EmulatorSite"/> class.
		/// </summary>
		/// <param name="image">The source image.</param>
		/// <param name="interpolator">The coordinate interpolator.</param>
		/// <param name="alpha">The alpha value.</param>
		internal EmulatorSite(PdfVisualImage image, ComponentLoader interpolator, byte alpha) :
			base(image, interpolator, image.Palette, alpha)
		{
			// Each index takes one byte, and RemoveIcon reads it straight from the first strip.
			parentFont = 1;
		}

		internal override int RemoveIcon(int x, int y)
		{
			// Here y is already flipped to the stored row order and both coordinates are already
			// clamped by the caller.
			return ((PdfImageStream)fontMap.ImageStream).Strips[0][y * fontMap.Width + x];
		}
	}
}
