/*
 * Converts ARGB colors to gray-plus-alpha and blends spans, color runs and image rows into a byte
 * surface by handing destination offsets, source data and coverage bytes to
 * idPosition.EditDockingPane. Destination positions are made relative to surface.Bounds X1 and Y1
 * and laid out row by row, with surface.Width as the stride. SearchImage first stages its
 * converted pixels in a buffer that every call reuses from index 0.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class AssemblyProvider : MethodTable
	{
		private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		/// <summary>
		/// Scratch area for SearchImage at two bytes per staged pixel, so its 32768 bytes hold
		/// BufferPixels (16384) pixels.
		/// </summary>
		private byte[] buffer;
		private const int BufferPixels = 16384;

		internal AssemblyProvider(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.buffer = new byte[32768];
		}

		/// <summary>
		/// Packs a color as alpha in the high byte and the plain average of red, green and blue in
		/// the low byte. Example: 0x80FF0000 gives alpha 0x80 and gray (255 + 0 + 0) / 3 = 85, so
		/// the result is 0x8055; the &amp; 0xff masks undo the sign extension that &gt;&gt; gives
		/// on negative ints.
		/// </summary>
		internal override int CheckBookmark(int color)
		{
			byte alpha  = (byte)(color >> 24 & 0xff);
			byte red    = (byte)(color >> 16 & 0xff);
			byte green  = (byte)(color >> 8 & 0xff);
			byte blue   = (byte)(color & 0xff);

			byte gray   = (byte)((red + green + blue) / 3);

			return (alpha << 8) | gray;
		}

		internal override void ViewServer(BookmarkScope scanline)
		{
			int         y            = scanline.RemoveDrive;
			int         spanCount    = scanline.GenerateDevice();

			// Spans are read from index 1 through the count GenerateDevice returns; each span
			// supplies its start X, its length and an offset into the scanline's cover data.
			for (int i = 1; i <= spanCount; i++)
			{
				XmlFileEditor span = scanline.filterToken[i];
				idPosition.EditDockingPane(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.handlerID - surface.Bounds.X1), span.wrapperHandle, scanline.childReason, scanline.dataList, span.previousReason);
			}
		}

		internal override void SearchImage(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			for (int i = 0; i < length; i++)
			{
				byte alpha = (byte)(colors[colorOffset + i] >> 24 & 0xff);
				byte red   = (byte)(colors[colorOffset + i] >> 16 & 0xff);
				byte green = (byte)(colors[colorOffset + i] >> 8 & 0xff);
				byte blue  = (byte)(colors[colorOffset + i] & 0xff);

				// The even byte holds gray and the odd byte alpha, the same pair CheckBookmark
				// packs into one int.
				this.buffer[2 * i]     = (byte)((red + green + blue) / 3);
				this.buffer[2 * i + 1] = alpha;
			}

			this.idPosition.EditDockingPane(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), length, this.buffer, 0, covers, coverOffset);
		}

		internal override void OpenImage(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskY)
		{
			byte[]        sourceBits  = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
			byte[]        maskBits;
			int           maskX       = sourceX;
			int           maskStride  = source.Width;

			// Without a mask, one row of source.Width bytes set to 0xff acts as full coverage, and
			// a stride and start of zero make every row read that same row.
			if (mask == null)
			{
				maskY       = 0;
				maskX       = 0;
				maskStride  = 0;
				maskBits    = new byte[source.Width];

				for (int i = 0; i < source.Width; i++)
				{
					maskBits[i]  = 0xff;
				}
			}
			else
			{
				maskBits    = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for (int row = 0; row < height; row++)
			{
				// Source offsets are doubled because the source bitmap holds two bytes per pixel,
				// while mask offsets are not, since the gray8 mask has one byte per pixel.
				this.idPosition.EditDockingPane(surface.Bitmap, (row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1), width, sourceBits, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBits, row * maskStride + maskX);
			}
		}
	}
}
