/*
 * Writes spans into a strip surface whose Bitmap is one byte array per row, at two bytes per
 * pixel: a gray byte then an alpha byte. The row is picked by y minus Bounds.Y1 and the column
 * byte offset is (x - Bounds.X1) * 2; every copy goes through dataCache.FormatMemory, whether it
 * comes from scanline spans, a packed row or rows of another strip surface.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ToolbarConverter : DeviceManager
	{
		private StubEventArgs m_native;
		private byte[] m_packedPixelArray;

		/// <summary>
		/// The packed row holds 65536 pixels at two bytes each, so a ToggleFile span must not
		/// exceed that.
		/// </summary>
		private const int MAX_PIXELS = 64 * 1024;

		internal ToolbarConverter(StubEventArgs native)
		{
			this.m_native = native;

			m_packedPixelArray = new byte[MAX_PIXELS * 2];
		}

		internal override int DetachStub(int premultipliedPixel)
		{
			// Example: 0xFF306090 gives gray (48 + 96 + 144) / 3 = 96 and returns 0xFF60.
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

			int i = 1;

			EmulatorStack span;

			byte[][] native = m_native.Bitmap;

			for (; i <= count; i++)
			{
				span = scanline.urlHeader[i];

				// With Y1 10, y 12, X1 4 and x1 9, row 2 is used at byte offset (9 - 4) * 2 = 10.
				dataCache.FormatMemory(native[y - m_native.Bounds.Y1],
											(span.x1 - m_native.Bounds.X1) * 2,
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

				m_packedPixelArray[(2 * count)] = (byte)((i + j + alpha) / 3);

				m_packedPixelArray[(2 * count) + 1] = alphaByte;
			}

			byte[][] native = m_native.Bitmap;

			// Packing above starts at index 0, so the source offset into the packed buffer is 0.
			dataCache.FormatMemory(native[y - m_native.Bounds.Y1],
										(x - m_native.Bounds.X1) * 2,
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

			// With no mask, a single opaque row is reused for every row because maskByteStep and
			// maskStep stay 0; with a mask, block row r reads mask row r from column xSurface,
			// whatever y is.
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
				// The destination row is offset + r relative to this surface's Y1, and the source
				// row is y + r relative to the source's Y1.
				dataCache.FormatMemory(native[(pixelRowsCount + offset) - m_native.Bounds.Y1],
												(pixelOffset - m_native.Bounds.X1) * 2,
												length,
												bitmap[(pixelRowsCount + y) - surface.Bounds.Y1],
												xSurface * 2,
												alpha[pixelRowsCount * maskByteStep],
												maskStep);
			}
		}
	}
}
