/*
 * Supplies palette indices to the area-averaging sampler from pixels packed 1, 2, 4 or 8 bits,
 * most significant bits first, with each row padded to whole bytes.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
	internal class ProcessAttribute : DirectoryResolver
	{
		private int m_mask;
		private int m_count;
		private int m_rowsize;
		private int m_shift;
		
		internal ProcessAttribute(PdfVisualImage visualImage, ReferenceScope transform, PaneLayout filter, byte[] palette, byte opacity) : base(visualImage, transform, filter, palette, opacity)
		{
			m_sourcePixelShift = 1;
			m_shift = visualImage.BitsPerComponent;
			// This is the number of pixels per byte. m_rowsize rounds a row up to whole bytes, so
			// 2 bits and width 10 give (10+3)/4 = 3 bytes.
			m_count = 8 / m_shift;
			
			switch (m_shift)
			{
				case 1:
					m_mask = 1;
					m_rowsize = (m_imageWidth + 7) / 8;
					break;
				case 2:
					m_mask = 3;
					m_rowsize = (m_imageWidth + 3) / 4;
					break;
				case 4:
					m_mask = 15;
					m_rowsize = (m_imageWidth + 1) / 2;
					break;
				default:
					// One byte per index, so a row holds as many bytes as the image is wide.
					m_mask = 255;
					m_rowsize = m_imageWidth;
					break;
			}
		}
		
		internal override int GetColorIndex(int x, int y)
		{
			// Clamping makes any lookup outside the image repeat the nearest border pixel.
			if (x < 0)
			{
				x = 0;
			}
			if (x >= m_imageWidth)
			{
				x = m_imageWidth - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= m_imageHeight)
			{
				y = m_imageHeight - 1;
			}
			
			int i = y * m_rowsize + x / m_count;
			// With 2 bits and width 10, x=5 reads byte y*3+1 with n=(4-1-1)*2=4, which selects
			// bits 5..4 of that byte.
			int n = (m_count - 1 - x % m_count) * m_shift;
			
			if ((uint)i >= (uint)m_inputImageStrip.Length)
			{
				return 0;
			}
			
			return (m_inputImageStrip[i] >> n) & m_mask;
		}
		
		/// <summary>
		/// Fills resultBuffer row by row, width entries per row, with edge-clamped indices, and
		/// offsets past the strip give 0. The caller must provide at least width*height bytes.
		/// </summary>
		internal override void GetColorIndices(int x, int y, int width, int height, byte[] resultBuffer)
		{
			for (int i = 0; i < height; i++)
			{
				int j = y + i;
				if (j < 0)
				{
					j = 0;
				}
				if (j >= m_imageHeight)
				{
					j = m_imageHeight - 1;
				}
				
				for (int k = 0; k < width; k++)
				{
					int l = x + k;
					if (l < 0)
					{
						l = 0;
					}
					if (l >= m_imageWidth)
					{
						l = m_imageWidth - 1;
					}
					
					int i1 = j * m_rowsize + l / m_count;
					int n = (m_count - 1 - l % m_count) * m_shift;
					
					resultBuffer[i * width + k] = (uint)i1 < (uint)m_inputImageStrip.Length ? Convert.ToByte((m_inputImageStrip[i1] >> n) & m_mask) : (byte)0;
				}
			}
		}
	}
}
