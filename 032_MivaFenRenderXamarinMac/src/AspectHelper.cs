using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Provides methods to calculate PdfVisualBrush for PdfVisualImage with 32 bits per pixel.
	/// </summary>
	internal class AspectHelper : DialogService
	{
		#region AspectHelper(PdfVisualImage bitmap, DomainTree matrix, byte interpolationMode)

		/// <summary>
		/// Initializes new instance that draws Visual Image with 32 bits per pixel.
		/// </summary>
		/// <param name="bitmap">Source PdfVisualImage</param>
		/// <param name="matrix">DomainTree matrix transformation</param>
		/// <param name="interpolationMode">Visual interpolation mode</param>
		internal AspectHelper(PdfVisualImage bitmap, DomainTree matrix, byte interpolationMode)
			: base(bitmap, matrix, interpolationMode)
		{
			this.messageLength = 4;
		}

		#endregion

		#region DisconnectStore(int[] buffer, int offset, int startX, int startY, int count)

		/// <summary>
		/// Nearest-neighbour copy from 4-byte RGBA pixels to ARGB, sampling only the first strip.
		/// </summary>
		internal override void DisconnectStore(int[] buffer, int offset, int startX, int startY, int count)
		{
			this.nodePosition.TestVector(startX + this.cancelDisposed, startY + this.valuesPosition, count);
			byte[] rgba = (this.currentUrl.ImageStream as PdfImageStream).Strips[0];
			int width = this.currentUrl.Width;
			int height = this.currentUrl.Height;

			do
			{
				int i;

				int x = 0;
				int y = 0;

				this.nodePosition.TestOutline(ref x, ref y);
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

				// Rows are bottom-up: in a 10 px wide image, gY 0 with height 4 starts at row 3,
				// byte (3 * 10 + gX) * 4.
				i = ((this.currentUrl.Height - gY - 1) * width + gX) * this.messageLength;

				// Reading past the data gives transparent black instead of throwing.
				if (i >= 0 && i + 3 < rgba.Length)
					buffer[offset] = (rgba[i + 3] << 24) + (rgba[i] << 16) + (rgba[i + 1] << 8) + rgba[i + 2];
				else
					buffer[offset] = 0;
				offset++;
				this.nodePosition = DomainTree.SelectAspect(this.nodePosition);
			}
			while (--count > 0);
		}

		#endregion
	}
}
