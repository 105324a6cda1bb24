/*
 * Reads four-byte pixels straight from the image stream for CMYK images chosen by PixelProvider's
 * factory, and writes each into a five-byte slot whose last byte is 255.
 */
using MivaFen.Content;
using MivaFen.Rendering.Core.PixelProviders;

namespace MivaFen.Render.Win
{
	internal class DockingPaneSerializer : PixelProvider
	{
		internal DockingPaneSerializer(PdfVisualImage image) : base(image)
		{
		}

		internal override void LoadTextFile(int x, int y, byte[] buffer, int offset)
		{
			int position = (y * this.image.Width + x) * 4;
			this.image.ImageStream.Position = (long)position;
			this.image.ImageStream.Read(buffer, offset, 4);
			buffer[offset + 4] = byte.MaxValue;
		}

		/// <summary>
		/// Seeks again for every pixel of the run, so pixel n of count lands at offset + 5 * n
		/// while x advances along row y.
		/// </summary>
		internal override void QuoteVector(int x, int y, int count, byte[] buffer, int offset)
		{
			int position = 0;
			int pixel = 0;
			while (count-- > 0)
			{
				position = (y * this.image.Width + x) * 4;
				this.image.ImageStream.Position = (long)position;
				this.image.ImageStream.Read(buffer, offset + 5 * pixel, 4);
				buffer[offset + 5 * pixel + 4] = byte.MaxValue;
				pixel++;
				x++;
			}
		}
	}
}
