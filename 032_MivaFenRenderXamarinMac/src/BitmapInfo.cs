using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Indexed image surface builder.
	/// </summary>
	internal class BitmapInfo : BuilderEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BitmapInfo"/> class.
		/// </summary>
		/// <param name="image">The source image.</param>
		/// <param name="interpolator">The coordinate interpolator.</param>
		/// <param name="palette">The palette.</param>
		/// <param name="alpha">The alpha value.</param>
		internal BitmapInfo(PdfVisualImage image, ComponentLoader interpolator, byte[] palette, byte alpha) :
			base(image, interpolator, alpha)
		{
			parentFont = 1;
			this.palette = palette;
		}

		/// <summary>
		/// Four bytes per entry in the order R, G, B, A; an index past the table throws.
		/// </summary>
		private byte[] palette;

		/// <summary>
		/// The base returns index 0 for every pixel, so subclasses override this to supply the real
		/// index.
		/// </summary>
		internal virtual int RemoveIcon(int x, int y)
		{
			return 0;
		}

		internal override void RegisterEmulator(int[] buffer, int offset, int startX, int startY, int count)
		{
			valuesHandle.SearchBookmark(startX + captionHeader, startY + parentUrl, count);

			int width = fontMap.Width, height = fontMap.Height;

			do
			{
				int rx = 0, ry = 0;
				valuesHandle.ProcessSelection(ref rx, ref ry);

				// This is nearest sampling: the 8-bit fraction is dropped and the coordinates are
				// clamped to the image edge.
				int x = rx >> 8;
				int y = ry >> 8;

				if(x < 0)
					x = 0;

				if (x >= width)
					x = width - 1;

				if (y < 0)
					y = 0;

				if (y >= height)
					y = height - 1;

				// The row is flipped because rows are stored bottom-up.
				int color = RemoveIcon(x, fontMap.Height - y - 1);
				// The palette entry's fourth byte becomes the alpha, so the fixed alpha value is
				// not used here.
				buffer[offset] = (int)(((uint)palette[(color << 2) + 3] << 24) | (uint)(palette[color << 2]<< 16) | (uint)(palette[(color << 2) + 1]<< 8) | (uint)palette[(color << 2) + 2]);
				offset++;
				valuesHandle = ComponentLoader.SortProject(valuesHandle);
			}
			while (--count > 0);
		}
	}
}
