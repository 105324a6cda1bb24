using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Supply the ability to read binary softmask data from a rendering surface.
	/// </summary>
	internal class DirectoryCollection : DiskManager
	{
		/// <summary>
		/// Initializes a new instance of the DirectoryCollection class.
		/// </summary>
		/// <param name="surface">The surface that contain the binary softmask</param>
		internal DirectoryCollection(PdfBlackWhiteRenderingSurface surface)
			: base(surface)
		{
			// Rows are padded to a whole byte: a width of 10 with a height of 3 gives 2*3=6 bytes.
			count = (surface.Width + 7) / 8 * surface.Height;
		}

		/// <summary>
		/// Read data from the current stream.
		/// </summary>
		/// <param name="buffer">Receive read data.</param>
		/// <param name="offset">Receive position the data will be read to.</param>
		/// <param name="count">Define the number of byte to read.</param>
		public override int Read(byte[] buffer, int offset, int count)
		{
			// Returns 0 at the end, and also for an empty mask.
			if (this.count == 0 || position == this.count) return 0; //EOF

            // Never reads past the mask, even if count asks for more.
            int totalBytesCopied = (int)Math.Min(this.count - position, count);
			var surface = surf as PdfBlackWhiteRenderingSurface;
			System.Array.Copy(surface.Bitmap, (int)position, buffer, offset, totalBytesCopied);
			position += totalBytesCopied;
			return totalBytesCopied;
		}
	}
}
