/*
 * Fills a run of output pixels by bilinear interpolation over a palette image. Each pixel takes a
 * fixed-point source position from valuesCache, then blends the palette colors of its four
 * clamped, vertically flipped neighbors by area weights. The result is packed into one int.
 * NavigateDisk supplies the palette index and returns 0 here, so unless a derived class overrides
 * it, every lookup uses the first palette entry.
 */
using MivaFen.Content;
using MivaFen.Rendering.Core;

#region resource
namespace SeldaZo
{
	internal class ClientScope : NodeTree
	{
		/// <summary>
		/// Palette data
		/// </summary>
		byte[] rootHandler;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="addressDisposed">image</param>
		/// <param name="parentSession">mask</param>
		/// <param name="urlDisposed">image palette data</param>
		/// <param name="categoryPosition">image bit per pixels</param>
		internal ClientScope(PdfVisualImage addressDisposed, DockingPaneResolver parentSession, byte[] urlDisposed, byte
			categoryPosition)
			: base(addressDisposed, parentSession, categoryPosition)
		{
			containerPosition = 1;

			// Palette entries are 4 bytes, read at 4 * index through 4 * index + 3, one byte per
			// channel.
			this.rootHandler = urlDisposed;
		}

		/// <param name="addressDisposed">x</param>
		/// <param name="parentSession">y</param>
		/// <returns>color</returns>
		internal virtual int NavigateDisk(int addressDisposed, int parentSession)
		{
			return 0;
		}

		internal override void DeleteToolbar(int[] addressDisposed, int parentSession,
			int urlDisposed, int categoryPosition,
	  int addressLength)
		{
			valuesCache.GenerateTeltanex(urlDisposed + colorDisposed, categoryPosition + currentLog, addressLength);
			int foregroundWidth = currentVariable.Width;
			int foregroundHeight = currentVariable.Height;
			int[] pix = new int[4];
			do
			{
				int xx = 0;
				int yy = 0;
				valuesCache.InsertXmlFile(ref xx, ref yy);
				xx -= childMessage;
				yy -= categoryCache;

				// The position is 8.8 fixed point: 0x0340 splits into pixel 3 and fraction 64, a
				// quarter of the way to pixel 4.
				int x = xx >> 8;
				int y = yy >> 8;

				// Each channel starts at half of 65536 so the final >> 16 rounds to nearest
				// instead of truncating.
				pix[0] = pix[1] = pix[2] = pix[3] = 1 << 15; //bit 15

				xx = xx & 255;
				yy = yy & 255;

				int xIndex, yIndex, color, tt;
				{

					xIndex = x;
					if (xIndex < 0)
						xIndex = 0;
					if (xIndex >= foregroundWidth)
					{
						xIndex = foregroundWidth - 1;
					}

					// Source rows are counted from the bottom, so y = 0 reads row foregroundHeight
					// - 1; out-of-range neighbors are clamped to the edge pixel.
					yIndex = foregroundHeight - y - 1;
					if (yIndex < 0)
						yIndex = 0;
					if (yIndex >= foregroundHeight)
					{
						yIndex = foregroundHeight - 1;
					}

					color = NavigateDisk(xIndex, yIndex);

					// The four weight products sum to previousUri squared; with previousUri 256
					// and fractions xx 64, yy 0 they are 49152, 16384, 0 and 0.
					tt = (previousUri - xx) * (previousUri - yy);
					pix[0] += tt * rootHandler[4 * color];
					pix[1] += tt * rootHandler[4 * color + 1];
					pix[2] += tt * rootHandler[4 * color + 2];
					pix[3] += tt * rootHandler[4 * color + 3];

					xIndex = x + 1;
					if (xIndex < 0)
						xIndex = 0;
					if (xIndex >= foregroundWidth)
					{
						xIndex = foregroundWidth - 1;
					}

					yIndex = foregroundHeight - y - 1;
					if (yIndex < 0)
						yIndex = 0;
					if (yIndex >= foregroundHeight)
					{
						yIndex = foregroundHeight - 1;
					}
					color = NavigateDisk(xIndex, yIndex);

					tt = xx * (previousUri - yy);
					pix[0] += tt * rootHandler[4 * color];
					pix[1] += tt * rootHandler[4 * color + 1];
					pix[2] += tt * rootHandler[4 * color + 2];
					pix[3] += tt * rootHandler[4 * color + 3];

					xIndex = x;
					if (xIndex < 0)
						xIndex = 0;
					if (xIndex >= foregroundWidth)
					{
						xIndex = foregroundWidth - 1;
					}

					// This pair reads the next row up in source order, y + 1, which sits one row
					// earlier after the flip.
					yIndex = foregroundHeight - y - 2;
					if (yIndex < 0)
						yIndex = 0;
					if (yIndex >= foregroundHeight)
					{
						yIndex = foregroundHeight - 1;
					}
					if (yIndex >= foregroundHeight)
					{
						yIndex = foregroundHeight - 1;
					}
					color = NavigateDisk(xIndex, yIndex);

					tt = (previousUri - xx) * yy;
					pix[0] += tt * rootHandler[4 * color];
					pix[1] += tt * rootHandler[4 * color + 1];
					pix[2] += tt * rootHandler[4 * color + 2];
					pix[3] += tt * rootHandler[4 * color + 3];

					xIndex = x + 1;
					if (xIndex < 0)
						xIndex = 0;
					if (xIndex >= foregroundWidth)
					{
						xIndex = foregroundWidth - 1;
					}
					yIndex = foregroundHeight - y - 2;
					if (yIndex < 0)
						yIndex = 0;
					if (yIndex >= foregroundHeight)
					{
						yIndex = foregroundHeight - 1;
					}
					color = NavigateDisk(xIndex, yIndex);

					tt = xx * yy;
					pix[0] += (tt) * rootHandler[4 * color];
					pix[1] += (tt) * rootHandler[4 * color + 1];
					pix[2] += (tt) * rootHandler[4 * color + 2];
					pix[3] += tt * rootHandler[4 * color + 3];

					// Alpha is scaled by rootData with +255 rounding: alpha 255 and rootData 255
					// give 65280 >> 8 = 255.
					addressDisposed[parentSession] =
						(((255 + (pix[3] >> 16) * rootData) >> 8) << 24) +
						((pix[0] >> 16) << 16) +
						((pix[1] >> 16) << 8) +
						((pix[2] >> 16));

					parentSession++;
					// The stepped position replaces valuesCache, so the next iteration reads the
					// following pixel's source location.
					valuesCache = DockingPaneResolver.ReduceBuilder(valuesCache);
					addressLength--;
					// The do-while runs the body once before testing the count, so a call with
					// addressLength 0 still writes one pixel.
					continue;
				}
			} while (addressLength > 0);
		}
	}
}
#endregion
