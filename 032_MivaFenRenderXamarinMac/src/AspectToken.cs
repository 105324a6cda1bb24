#region AspectToken

using MivaFen.Graphics;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Provides methods to calculate PdfVisualBrush for PdfVisualImage with 1, 2, and 4 bits per component.
	/// </summary>
	internal class AspectToken : DialogService
	{
		private byte[] palette;

		#region AspectToken(PdfVisualImage bitmap, DomainTree matrix, byte[] palette, byte interpolationMode)

		/// <summary>
		/// Initializes new instance that draws Visual Image with 1, 2, or 4 bits per component.
		/// </summary>
		/// <param name="bitmap">Source PdfVisualImage</param>
		/// <param name="matrix">DomainTree matrix transformation</param>
		/// <param name="palette">Palette</param>
		/// <param name="interpolationMode">Visual interpolation mode</param>
		internal AspectToken(PdfVisualImage bitmap, DomainTree matrix, byte[] palette, byte interpolationMode)
			: base(bitmap, matrix, interpolationMode)
		{
			this.messageLength = 1;
			this.palette = palette;
		}

		#endregion

		#region IncreaseOutline(int x, int y)

		internal virtual int IncreaseOutline(int x, int y)
		{
			return 0;
		}

		#endregion

		#region DisconnectStore(int[] buffer, int offset, int startX, int startY, int count)

		/// <summary>
		/// Nearest-neighbour sampling: each output pixel takes the palette colour of the one source
		/// pixel under it.
		/// </summary>
		internal override void DisconnectStore(int[] buffer, int offset, int startX, int startY, int count)
		{
			this.nodePosition.TestVector(startX + this.cancelDisposed, startY + this.valuesPosition, count);
			int width = this.currentUrl.Width;
			int height = this.currentUrl.Height;

			do
			{
				int i;
				int x = 0;
				int y = 0;
				this.nodePosition.TestOutline(ref x, ref y);
				// Positions are 8.8 fixed point, so shifting right by 8 gives the whole pixel.
				int gX = x >> 8;
				int gY = y >> 8;

				if (gX < 0)
					gX = 0;

				if (gX >= width)
					gX = width - 1;

				if (gY < 0)
					gY = 0;

				if (gY >= height)
					gY = height - 1;

				//interpolation is modified to nearest neighbor
				i = this.IncreaseOutline(gX, this.currentUrl.Height - gY - 1);

				// Palette entries are 4 bytes in RGBA order; indices past the palette give
				// transparent black.
				if (i >= 0 && i * 4 + 3 < this.palette.Length)
				{
					buffer[offset] = (this.palette[i * 4 + 3] << 24)
						+ (this.palette[i * 4] << 16)
						+ (this.palette[i * 4 + 1] << 8)
						+ this.palette[i * 4 + 2];
				}
				else
				{
					buffer[offset] = 0;
				}

				offset++;
				// Advances the position so the next output pixel is sampled.
				this.nodePosition = DomainTree.SelectAspect(this.nodePosition);
			}
			while (--count > 0);
		}

		#endregion
	}
}

#endregion
