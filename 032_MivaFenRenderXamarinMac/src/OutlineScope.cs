/*
 * Writes spans into a byte surface at three bytes per destination pixel, passing every copy to
 * dataCache.InsertDialog. Rows of 32-bit pixels are repacked as four bytes each, the three lower
 * bytes from high to low followed by the top byte, and block copies read the source surface at
 * four bytes per pixel. Destination offsets come from the surface's Bounds and addressHandle.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class OutlineScope : DeviceManager
	{
		private PdfByteRenderingSurface m_native;
		private byte[] m_packedPixelArray;

		private const int MAX_PIXELS = 16 * 1024;

		internal OutlineScope(PdfByteRenderingSurface native)
		{
			this.m_native = native;

			// Four bytes per packed pixel, so a ToggleFile span is limited to 16384 pixels.
			m_packedPixelArray = new byte[MAX_PIXELS * 4];
		}

		internal override void EnablePage(DialogHelper scanline)
		{
			int y = scanline.ViewBookmark;

			int count = scanline.FindNetwork();

			for (int i = 1; i <= count; i++)
			{
				EmulatorStack span = scanline.urlHeader[i];

				// The byte offset uses 3 per pixel: y 12, Y1 10, addressHandle 100, x1 5 and X1 0
				// give (2 * 100 + 5) * 3 = 615.
				dataCache.InsertDialog(m_native.Bitmap,
					((y - m_native.Bounds.Y1) * m_native.addressHandle + (span.x1 - m_native.Bounds.X1)) * 3,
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
			for (int i = 0; i < length; i++)
			{
				// 0xFF112233 packs as 0x11, 0x22, 0x33, 0xFF, with the top byte moved to the end.
				m_packedPixelArray[(4 * i) + 3] = (byte)((alphaMask[maskPixelOffset + i] >> 24) & 0xFF);

				m_packedPixelArray[(4 * i)] = (byte)((alphaMask[maskPixelOffset + i] >> 16) & 0xFF);

				m_packedPixelArray[(4 * i) + 1] = (byte)((alphaMask[maskPixelOffset + i] >> 8) & 0xFF);

				m_packedPixelArray[(4 * i) + 2] = (byte)(alphaMask[maskPixelOffset + i] & 0xFF);
			}

			dataCache.InsertDialog(m_native.Bitmap,
										((y - m_native.Bounds.Y1) * m_native.addressHandle + (x - m_native.Bounds.X1)) * 3,
										length,
										m_packedPixelArray,
										0,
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

			// The destination advances three bytes per pixel and the source four, hence the
			// different multipliers; without a mask, every row reads the same row of 255s from
			// offset 0.
			for (int pixelRowsCount = 0; pixelRowsCount < rowCount; pixelRowsCount++)
			{
				dataCache.InsertDialog(m_native.Bitmap,
				((pixelRowsCount + offset - m_native.Bounds.Y1) * m_native.addressHandle + (pixelOffset - m_native.Bounds.X1)) * 3,
				length,
				bitmap,
				((pixelRowsCount + y - surface.Bounds.Y1) * surface.addressHandle + xSurface) * 4,
				alpha,
				pixelRowsCount * step + stepX);
			}
		}
	}
}
