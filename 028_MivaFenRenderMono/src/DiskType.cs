/*
 * Reads palette indices packed 1, 2 or 4 bits per pixel from the image's first strip, most
 * significant bits first, and overrides GetColorIndex only.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class DiskType : ConditionSerializer
	{
		private int m_mask;
		private int m_count;
		private int m_rowsize;
		private int m_shift;
		
		internal DiskType(PdfVisualImage visualImage, ReferenceScope transform, byte[] palette, byte opacity) : base(visualImage, transform, palette, opacity)
		{
			m_sourcePixelShift = 1;
			m_shift = visualImage.BitsPerComponent;
			m_count = 8 / m_shift;
			
			switch (m_shift)
			{
				case 1:
					m_mask = 1;
					m_rowsize = (visualImage.Width + 7) / 8;
					break;
				case 2:
					m_mask = 3;
					m_rowsize = (visualImage.Width + 3) / 4;
					break;
				case 4:
					m_mask = 15;
					m_rowsize = (visualImage.Width + 1) / 2;
					break;
				default:
					m_mask = 255;
					break;
			}
		}
		
		internal override int GetColorIndex(int x, int y)
		{
			byte[] inputimage = (m_imageSource.ImageStream as PdfImageStream).Strips[0];
			
			int i = y * m_rowsize + x / m_count;
			// n is the right shift that brings pixel x's bits down to the low end. With 4 bits,
			// x=3 gives byte y*m_rowsize+1 and n=(2-1-1)*4=0, which is the low nibble.
			int n = (m_count - 1 - x % m_count) * m_shift;
			
			// No coordinate clamping happens here, so an offset outside the strip yields index 0.
			if ((uint)i >= (uint)inputimage.Length)
			{
				return 0;
			}
			
			return (inputimage[i] >> n) & m_mask;
		}
	}
}
