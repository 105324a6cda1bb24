/*
 * Extracts 1-, 2- or 4-bit palette indices packed into bytes for the ProcessList sampler, using a
 * row width and mask fixed in the constructor.
 */
namespace MivaFen.Render.Win
{
	using MivaFen.Content;
	using MivaFen.Core;

	class GroupConverter : ProcessList
	{
		private int m_maxColorValue;
		private int m_colorsPerByte;
		private int m_rowWidth;
		private int m_bitsPerComponent;

		internal GroupConverter(PdfVisualImage image, PackageResolver control, byte[] palette, byte dbsPalatte)
			: base(image, control, palette, dbsPalatte)
		{
			this.optionsInstance = 1;
			this.m_bitsPerComponent = image.BitsPerComponent;
			// Pixels per byte: 8 at 1 bit, 4 at 2 bits, 2 at 4 bits.
			this.m_colorsPerByte = 8 / m_bitsPerComponent;

			switch (m_bitsPerComponent)
			{
				case 1:
					m_maxColorValue = 1;
					// Rows are padded to whole bytes, so width 10 at 1 bit needs (10+7)/8 = 2
					// bytes.
					m_rowWidth = (image.Width + 7) / 8;
					break;
				case 2:
					m_maxColorValue = 3;
					m_rowWidth = (image.Width + 3) / 4;
					break;
				case 4:
					m_maxColorValue = 15;
					m_rowWidth = (image.Width + 1) / 2;
					break;
				default:
					m_maxColorValue = 255;
					break;
			}
		}

		internal override int OpenBuilder(int srcX, int rowAbbrevate)
		{
			byte[] strip = (this.idHeader.ImageStream as PdfImageStream).Strips[0];

			int pixelIndex = rowAbbrevate * m_rowWidth + srcX / m_colorsPerByte;
			int colorOffset = (srcX % m_colorsPerByte);
			// The leftmost pixel sits in the high bits. At 2 bits, srcX 5 reads byte 1 of the row
			// with colorOffset 1, shifts right by (4-1-1)*2 = 4 and then masks with 3.
			int colorBitOffset = (m_colorsPerByte - 1 - colorOffset) * m_bitsPerComponent;

			return (strip[pixelIndex] >> colorBitOffset) & m_maxColorValue;
		}
	}
}
