/*
 * Writes spans into a Gray8 strip surface, one byte array per row, through
 * dataCache.ShowComponent. Destination columns advance one byte per pixel, while packed rows and
 * source strips are addressed at two bytes per pixel, gray then alpha. Conversion from 32-bit
 * pixels averages the three low bytes into gray and takes alpha from the top byte.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class WindowTable : DeviceManager
	{
		private PdfGray8StripRenderingSurface m_native;
		private byte[] m_packedPixelArray;

		/// <summary>
		/// The packed buffer holds 65536 pixels at two bytes each, which caps the ToggleFile span
		/// length.
		/// </summary>
		private const int MAX_PIXELS = 64 * 1024;

		internal WindowTable(PdfGray8StripRenderingSurface native)
		{
			this.m_native = native;

			m_packedPixelArray = new byte[MAX_PIXELS * 2];
		}

		internal override int DetachStub(int premultipliedPixel)
		{
			byte a = (byte)((premultipliedPixel >> 24) & 0xFF);
			byte r = (byte)((premultipliedPixel >> 16) & 0xFF);
			byte g = (byte)((premultipliedPixel >> 8) & 0xFF);
			byte b = (byte)(premultipliedPixel & 0xFF);

			// Integer average: r 10, g 20 and b 31 give 61 / 3 = 20, with the remainder dropped.
			byte gray = (byte)((r + g + b) / 3);

			return ((a << 8) | gray);
		}

		internal override void EnablePage(DialogHelper scanline)
		{
			int y = scanline.ViewBookmark;

			int count = scanline.FindNetwork();

			int i = 1;

			EmulatorStack span;

			byte[][] native = m_native.Bitmap;

			for (; i <= count; i++)
			{
				span = scanline.urlHeader[i];

				// The column offset is in pixels, not doubled: x1 9 with X1 4 starts at byte 5 of
				// the row.
				dataCache.ShowComponent(native[y - m_native.Bounds.Y1],
											span.x1 - m_native.Bounds.X1,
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
			byte i, j, alpha, alphaByte;

			for (int count = 0; count < length; count++)
			{
				alphaByte = (byte)((alphaMask[maskPixelOffset + count] >> 24) & 0xFF);

				i = (byte)((alphaMask[maskPixelOffset + count] >> 16) & 0xFF);

				j = (byte)((alphaMask[maskPixelOffset + count] >> 8) & 0xFF);

				alpha = (byte)(alphaMask[maskPixelOffset + count] & 0xFF);

				// Each pixel writes a pair: gray at 2 * count and alpha at 2 * count + 1.
				m_packedPixelArray[(2 * count)] = (byte)((i + j + alpha) / 3);

				m_packedPixelArray[(2 * count) + 1] = alphaByte;
			}

			byte[][] native = m_native.Bitmap;

			// Packed pixels start at index 0, so the source offset is 0 whatever the mask
			// pixel offset is.
			dataCache.ShowComponent(native[y - m_native.Bounds.Y1],
										x - m_native.Bounds.X1,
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
			byte[][] bitmap = (surface as StubEventArgs).Bitmap;

			int maskStep = xSurface;

			int maskByteStep = 0;

			byte[][] alpha;

			// Without a mask, every row reads one opaque row at column 0 because maskByteStep and
			// maskStep are 0; with a mask, block row r reads mask row r at column xSurface.
			if (alphaMask == null)
			{
				xMask = 0;

				maskStep = 0;

				alpha = new byte[1][];
				alpha[0] = new byte[surface.addressHandle];

				for (int i = 0; i < surface.addressHandle; i++)
				{
					alpha[0][i] = 255;
				}
			}
			else
			{
				maskByteStep = 1;

				alpha = (alphaMask as PdfGray8StripRenderingSurface).Bitmap;
			}

			byte[][] native = m_native.Bitmap;

			for (int pixelRowsCount = 0; pixelRowsCount < rowCount; pixelRowsCount++)
			{
				// The source column is doubled and the destination column is not, so the two rows
				// are walked at different byte widths.
				dataCache.ShowComponent(native[(pixelRowsCount + offset) - m_native.Bounds.Y1],
												pixelOffset - m_native.Bounds.X1,
												length,
												bitmap[(pixelRowsCount + y) - surface.Bounds.Y1],
												xSurface * 2,
												alpha[pixelRowsCount * maskByteStep],
												maskStep);
			}
		}
	}
}
