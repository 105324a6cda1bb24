/*
 * Samples a four-byte-per-pixel image for a run of output pixels. AttachCommand asks the
 * FormInvoker for the source coordinate of each pixel, clamps it to the image, and packs the
 * pixel's bytes into one int.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Rgb image.
	/// </summary>
	internal class ConnectionService : ComponentEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionService"/> class.
		/// </summary>
		/// <param name="visualImage">The visual image.</param>
		/// <param name="socket">The socket.</param>
		/// <param name="offsetY">The offset y.</param>
		internal ConnectionService(PdfVisualImage visualImage, FormInvoker socket, byte offsetY)
			: base(visualImage, socket, offsetY)
		{
			// Bytes per pixel in the first strip; AttachCommand multiplies the pixel index by it.
			this.lastUserData = 4;
		}

		/// <summary>
		/// Attaches the command.
		/// </summary>
		/// <param name="buffer">The buffer.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="count">The count.</param>
		/// <param name="imageOffset">The image offset.</param>
		/// <param name="bpp">The BPP.</param>
		internal override void AttachCommand(int[] buffer, int offset, int count, int imageOffset, int bpp)
		{
			this.addressDisposed.TestFile(count + this.containerHandle, imageOffset + this.rootUrl, bpp);

			byte[] strip = (this.uriEnabled.ImageStream as PdfImageStream).Strips[0];

			int width = this.uriEnabled.Width;

			int height = this.uriEnabled.Height;

			do
			{
				int index;

				int x = 0;
				int y = 0;

				this.addressDisposed.DisableDisk(ref x, ref y);
				// Shifting right by 8 drops the low 8 bits, so x = 2688 (0xA80) gives column 10.
				int imgx = x >> 8;
				int imgy = y >> 8;

				if (imgx < 0)
				{
					imgx = 0;
				}
				if (imgx >= width)
				{
					imgx = width - 1;
				}
				if (imgy < 0)
				{
					imgy = 0;
				}
				if (imgy >= height)
				{
					imgy = height - 1;
				}

				// Rows are counted from the bottom, so imgy = 0 reads the last row of the strip.
				// Byte 3 of the pixel goes to the top byte of the int, followed by bytes 0, 1 and
				// 2.
				index = (((this.uriEnabled.Height - (imgy + 1)) * width) + imgx) * this.lastUserData;
				buffer[offset] = (strip[index + 3] << 24) | (strip[index] << 16) | (strip[index + 1] << 8) |
				                 strip[index + 2];

				offset++;

				this.addressDisposed = FormInvoker.AllocateTeltanex(this.addressDisposed);

				// The do-while writes at least one value even when bpp is zero or negative.
				bpp--;
			} while (bpp > 0);
		}
	}
}
