/*
 * Writes spans into a byte surface at two bytes per pixel, a gray byte then an alpha byte, derived
 * from 32-bit pixels that carry alpha in the top byte. Each entry point computes a byte offset
 * into the flat Bitmap from the surface's Bounds and addressHandle and passes the copy to
 * dataCache.FormatMemory: EnablePage for each scanline span, ToggleFile for one packed row, and
 * AddDockingPane for a block of rows from another byte surface.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class MenuItemStack : DeviceManager
	{
		private PdfByteRenderingSurface m_native;
		private byte[] m_packedPixelArray;

		/// <summary>
		/// The packed buffer holds 16384 pixels at two bytes each, so a ToggleFile span must not
		/// exceed 16384 pixels.
		/// </summary>
		private const int MAX_PIXELS = 16 * 1024;

		internal MenuItemStack(PdfByteRenderingSurface native)
		{
			this.m_native = native;

			m_packedPixelArray = new byte[MAX_PIXELS * 2];
		}

		internal override int DetachStub(int premultipliedPixel)
		{
			// Example: 0x80FF0000 gives a 128, gray (255 + 0 + 0) / 3 = 85 and result 0x8055; gray
			// is a plain average, not a weighted one.
			byte a = (byte)((premultipliedPixel >> 24) & 0xFF);
			byte r = (byte)((premultipliedPixel >> 16) & 0xFF);
			byte g = (byte)((premultipliedPixel >> 8) & 0xFF);
			byte b = (byte)(premultipliedPixel & 0xFF);

			byte gray = (byte)((r + g + b) / 3);

			return ((a << 8) | gray);
		}

		internal override void EnablePage(DialogHelper scanline)
		{
			int y = scanline.ViewBookmark;

			int count = scanline.FindNetwork();

			// Spans in urlHeader are read from index 1 through the count that FindNetwork returns.
			for (int i = 1; i <= count; i++)
			{
				EmulatorStack span = scanline.urlHeader[i];

				// With Bounds at (0, 10), addressHandle 100, y 12 and x1 5, the byte offset is
				// ((12 - 10) * 100 + 5) * 2 = 410.
				dataCache.FormatMemory(m_native.Bitmap,
					((y - m_native.Bounds.Y1) * m_native.addressHandle + (span.x1 - m_native.Bounds.X1)) * 2,
					span.y1,
					scanline.wrapperCount,
					scanline.currentLine,
					span.y2);
			}
		}

		internal override void ToggleFile(int x,
										  int y,
										  int length,
										  int[] alphaMask,
										  int maskPixelOffset,
										  byte[] placeholder,
										  int offset)
		{
			{
				// Each pixel is packed as the average of its three low bytes followed by its top
				// byte, starting at packed index 0.
				byte i, j, alpha, alphaByte;

				for (int count = 0; count < length; count++)
				{
					alphaByte = (byte)((alphaMask[maskPixelOffset + count] >> 24) & 0xFF);

					i = (byte)((alphaMask[maskPixelOffset + count] >> 16) & 0xFF);

					j = (byte)((alphaMask[maskPixelOffset + count] >> 8) & 0xFF);

					alpha = (byte)(alphaMask[maskPixelOffset + count] & 0xFF);

					m_packedPixelArray[(2 * count)] = (byte)((i + j + alpha) / 3);

					m_packedPixelArray[(2 * count) + 1] = alphaByte;
				}
			}

			dataCache.FormatMemory(m_native.Bitmap,
				((y - m_native.Bounds.Y1) * m_native.addressHandle + (x - m_native.Bounds.X1)) * 2,
				length,
				m_packedPixelArray,
				maskPixelOffset * 2,
				placeholder,
				offset);
		}

		internal override void AddDockingPane(PdfRenderingSurface surface,
											  int xSurface,
											  int y,
											  int length,
											  int rowCount,
											  int pixelOffset,
											  int offset,
											  IMaskRenderingSurface alphaMask,
											  int xMask)
		{
			byte[] bitmap = (surface as PdfByteRenderingSurface).Bitmap;

			int stepX = xSurface;

			int step = surface.addressHandle;

			byte[] alpha;

			// With no mask, one row of 255s is built and both steps become 0, so every row reads
			// that opaque row from index 0; with a mask, row r reads the Gray8 bitmap at r *
			// addressHandle + xSurface.
			if (alphaMask == null)
			{
				xMask = 0;

				stepX = 0;

				step = 0;

				alpha = new byte[surface.addressHandle];

				for (int i = 0; i < surface.addressHandle; i++)
				{
					alpha[i] = 255;
				}
			}
			else
			{
				alpha = (alphaMask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int pixelRowsCount = 0; pixelRowsCount < rowCount; pixelRowsCount++)
			{
				dataCache.FormatMemory(m_native.Bitmap,
				((pixelRowsCount + offset - m_native.Bounds.Y1) * m_native.addressHandle + (pixelOffset - m_native.Bounds.X1)) * 2,
				length,
				bitmap,
				((pixelRowsCount + y - surface.Bounds.Y1) * surface.addressHandle + xSurface) * 2,
				alpha,
				pixelRowsCount * step + stepX);
			}
		}
	}
}
