/*
 * Supplies one-byte palette indices from the image's first strip, with image.Palette as the base's
 * colour table.
 */
using MivaFen.Content;

namespace SeldaZo
{
  internal class TeltanexEventArgs : MenuItemEventArgs
	{
    internal TeltanexEventArgs(PdfVisualImage image, ImageCollection interpolator, StoreEventArgs context, byte option) : base(image, interpolator, context, image.Palette, option)
		{
      this.childHandler = 1;
		}

		/// <summary>
		/// Clamps both coordinates so out-of-range samples repeat the nearest edge pixel.
		/// </summary>
		override internal int HideDomain(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}

			if (x >= this.rootReason)
			{
				x = this.rootReason - 1;
			}

			if (y < 0)
			{
				y = 0;
			}

			if (y >= this.versionID)
			{
				y = this.versionID - 1;
			}

			return this.filterEnabled[(y * this.uriList.Width) + x];
		}
  }
}
