/*
 * Bilinearly resamples an RGBA image stored as 4 bytes per pixel and can replace the resulting
 * alpha with a soft mask. When a mask sampler is given, it renders the same run into a scratch
 * array first. The main loop then blends the four clamped neighbours of each mapped position. A
 * final pass overwrites the alpha byte of every written pixel with the mask value scaled by
 * opacity.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class RegistryManager : BuilderSite
	{
		private BuilderSite m_softMask;
		
		internal RegistryManager(PdfVisualImage visualImage, ReferenceScope transform, byte opacity, BuilderSite softMask) : base(visualImage, transform, opacity)
		{
			m_sourcePixelShift = 4;
			
			m_softMask = softMask;
		}
		
		private static int ReadComponent(byte[] strip, int offset)
		{
			return (uint)offset < (uint)strip.Length ? strip[offset] : 0;
		}
		
		internal override void RenderLine(int[] buffer, int position, int line, int column, int height)
		{
			m_transformation.EnableXmlFile(line + m_nearestMapping, column + m_columnMapping, height);
			
			byte[] inputstrip = (m_imageSource.ImageStream as PdfImageStream).Strips[0];
			
			int width = m_imageSource.Width;
			int m_imageHeight = m_imageSource.Height;
			
			int[] alphaScratch = new int[4];
			
			// Holds one mask value per output pixel and is sized from height before the loop
			// counts height down.
			int[] miscBuffer = new int[height];
			
			int index;
			// jc walks through the output while position stays at the start of the run for the
			// mask pass.
			int jc = position;
			
			if (m_softMask != null)
			{
				// The mask gets the same start line, column and count, so mask entry i lines up
				// with buffer[position + i].
				m_softMask.RenderLine(miscBuffer, 0, line, column, height);
			}
			
			do
			{
				int l = 0;
				int j1 = 0;
				m_transformation.ResolveSymbol(ref l, ref j1);
				l -= m_interpolationX;
				j1 -= m_interpolationY;
				int xx = l >> 8;
				int j = j1 >> 8;
				alphaScratch[0] = alphaScratch[1] = alphaScratch[2] = alphaScratch[3] = 32768;
				l &= 255;
				j1 &= 255;
				
				int x, y;
				x = xx;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				y = j;
				if (y < 0)
				{
					y = 0;
				}
				if (y >= m_imageHeight)
				{
					y = m_imageHeight - 1;
				}
				index = ((m_imageSource.Height - y - 1) * width + x) * m_sourcePixelShift;
				int k = (256 - l) * (256 - j1);
				
				// A neighbour whose alpha byte is 0 adds white at its full weight to RGB and
				// nothing to alpha, so it pulls the colour toward white instead of toward its
				// stored RGB.
				if (ReadComponent(inputstrip, index + 3) == 0)
				{
					alphaScratch[0] += k * 255;
					alphaScratch[1] += k * 255;
					alphaScratch[2] += k * 255;
				}
				else
				{
					alphaScratch[0] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[1] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[2] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[3] += ReadComponent(inputstrip, index) * k;
				}
				
				
				x = xx + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				
				index = ((m_imageSource.Height - y - 1) * width + x) * m_sourcePixelShift;
				k = l * (256 - j1);
				if (ReadComponent(inputstrip, index + 3) == 0)
				{
					alphaScratch[0] += k * 255;
					alphaScratch[1] += k * 255;
					alphaScratch[2] += k * 255;
				}
				else
				{
					alphaScratch[0] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[1] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[2] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[3] += ReadComponent(inputstrip, index) * k;
				}
				
				x = xx;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				y = j + 1;
				if (y < 0)
				{
					y = 0;
				}
				if (y >= m_imageHeight)
				{
					y = m_imageHeight - 1;
				}
				if (y >= m_imageHeight)
				{
					y = m_imageHeight - 1;
				}
				
				index = ((m_imageSource.Height - y - 1) * width + x) * m_sourcePixelShift;
				k = (256 - l) * j1;
				if (ReadComponent(inputstrip, index + 3) == 0)
				{
					alphaScratch[0] += k * 255;
					alphaScratch[1] += k * 255;
					alphaScratch[2] += k * 255;
				}
				else
				{
					alphaScratch[0] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[1] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[2] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[3] += ReadComponent(inputstrip, index) * k;
					
				}
				x = xx + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				
				index = ((m_imageSource.Height - y - 1) * width + x) * m_sourcePixelShift;
				k = l * j1;
				if (ReadComponent(inputstrip, index + 3) == 0)
				{
					alphaScratch[0] += k * 255;
					alphaScratch[1] += k * 255;
					alphaScratch[2] += k * 255;
				}
				else
				{
					alphaScratch[0] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[1] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[2] += ReadComponent(inputstrip, index++) * k;
					alphaScratch[3] += ReadComponent(inputstrip, index) * k;
				}
				
				// Opacity scales alpha by integer division, so a=255 at opacity 128 gives
				// 255*128/255 = 128.
				buffer[jc] = ((alphaScratch[3] >> 16) * m_opacity / 255 << 24) + ((alphaScratch[0] >> 16) << 16) + ((alphaScratch[1] >> 16) << 8) + (alphaScratch[2] >> 16);
				jc++;
				m_transformation = ReferenceScope.UncheckQueue(m_transformation);
				height--;
			}
			while (height > 0);
			
			if (m_softMask != null)
			{
				for (int i = 0; i < miscBuffer.Length; i++)
				{
					// Only the low byte of each mask pixel is used, and it replaces the alpha
					// computed above. For example, mask 128 at opacity 255 gives (128*255+255)>>8
					// = 128.
					buffer[position + i] = buffer[position + i] & 0x00ffffff | (((miscBuffer[i] & 0xff) * m_opacity + 255 >> 8) << 24);
				}
			}
		}
	}
}
