using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Indexed surface builder with mask.
	/// </summary>
	internal class OptionsManager : QueueProvider
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OptionsManager"/> class.
		/// </summary>
		/// <param name="image">The source image.</param>
		/// <param name="interpolator">The coordinate interpolator.</param>
		/// <param name="mask">The mask.</param>
		/// <param name="alpha">The alpha value.</param>
		internal OptionsManager(PdfVisualImage image, ComponentLoader interpolator, PackageEditor mask, byte alpha) :
			base(image, interpolator, mask, image.Palette, alpha)
		{
			parentFont = 1;
		}

		/// <summary>
		/// The indexes come from parentManager, not from the image strip, and are clamped to
		/// sessionCache by currentCancel.
		/// </summary>
		internal override int RemoveIcon(int x, int y)
		{
			if (x < 0)
				x = 0;

			if (x >= sessionCache)
				x = sessionCache - 1;

			if (y < 0)
				y = 0;

			if (y >= currentCancel)
				y = currentCancel - 1;

			// The row stride is fontMap.Width, which can differ from the sessionCache clamp bound.
			return parentManager[y * fontMap.Width + x];
		}
	}
}
