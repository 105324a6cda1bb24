/*
 * Fills a span of output pixels with palette colours. For each pixel it takes a fixed-point source
 * position from the mapper, clamps it to the image, gets a colour index from the overridable
 * CheckOptions and packs that palette entry into an int. The base CheckOptions returns 0, so
 * subclasses supply the real index from image data.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class FunctionResolver : BookmarkLoader
	{
		private byte[] palette;

		

		internal FunctionResolver(MivaFen.Content.PdfVisualImage image, TemplateInvoker mapper, byte[] palette, byte options)
			: base(image, mapper,  options)
		{

			this.parentWrapper = 1;

			this.palette = palette;
		}

		internal virtual int CheckOptions(int x, int y)
		{
			return 0;
		}

		internal override void SelectAspect(int[] pixels, int offset, int x, int y, int count)
		{
			this.rootKeywords.DisconnectForm(x + this.syncObjectInstance, y + this.cancelID, count);
			int width = this.cancelToken.Width;

			int height = this.cancelToken.Height;
			// The body runs before the count test, so at least one pixel is written.
			do
			{
				int px = 0;

				int py = 0;

				this.rootKeywords.AllocateToolbox(ref px, ref py);


				// Shifting by 8 drops the 8 fractional bits, e.g. px 1000 gives column 3.
				int col = px >> 8;

				int row = py >> 8;

				if (col < 0)
				{
					col = 0;
				}
				if (col >= width)
				{
					col = width - 1;
				}
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				// Rows are flipped, so row 0 reads the image's last row.
				int colorIndex = this.CheckOptions(col, this.cancelToken.Height - row - 1);

				if (colorIndex < 0 || 4 * colorIndex + 3 >= this.palette.Length)
				{
					pixels[offset] = 0;
				}
				else
				{
					// Each palette entry is 4 bytes; byte 3 goes to the top byte, then bytes 0, 1
					// and 2.
					pixels[offset] = (this.palette[4 * colorIndex + 3] << 24) + (this.palette[4 * colorIndex] << 16) + (this.palette[4 * colorIndex + 1] << 8) + this.palette[4 * colorIndex + 2];
				}

				offset++;
				this.rootKeywords = TemplateInvoker.OpenVector(this.rootKeywords);


			} while (--count > 0);
		}
	}
}
