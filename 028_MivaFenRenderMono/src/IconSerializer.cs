/*
 * Resamples a palette image bilinearly. Each output pixel maps through the transformation to a
 * fixed-point source position. The four neighbouring indices come from GetColorIndex after their
 * coordinates are clamped to the image edge, and their RGBA palette entries are blended by
 * fractional weights. GetColorIndex returns 0 here, so subclasses supply the real lookup.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
	internal class IconSerializer : BuilderSite
	{
		private byte[] m_outputValues;
		
		internal IconSerializer(PdfVisualImage visualImage, ReferenceScope transform, byte[] palette, byte opacity) : base(visualImage, transform, opacity)
		{
			m_sourcePixelShift = 1;
			
			m_outputValues = palette;
		}
		
		internal virtual int GetColorIndex(int x, int y)
		{
			return 0;
		}
		
		private int PaletteComponent(int index, int component)
		{
			int offset = index * 4 + component;
			// Palette entries are 4 bytes each, and an offset past the palette reads as 0.
			return (uint)offset < (uint)m_outputValues.Length ? m_outputValues[offset] : 0;
		}
		
		internal override void RenderLine(int[] buffer, int position, int line, int column, int height)
		{
			m_transformation.EnableXmlFile(line + m_nearestMapping, column + m_columnMapping, height);
			
			int width = m_imageSource.Width;
			int m_imageHeight = m_imageSource.Height;
			int[] alphaScratch = new int[4];
			
			do
			{
				int l = 0;
				int j1 = 0;
				// The mapped position is 8-bit fixed point. After the half-pixel offset is
				// removed, the integer parts pick the first neighbour on each axis and the low
				// bytes l and j1 give the blend fractions.
				m_transformation.ResolveSymbol(ref l, ref j1);
				l -= m_interpolationX;
				j1 -= m_interpolationY;
				int i2 = l >> 8;
				int j = j1 >> 8;
				// The four weights always sum to 65536, so a bias of 32768 rounds the final >>16.
				// For example, l=64 and j1=0 blend components 100 and 200 as (100*192+200*64)/256
				// = 125.
				alphaScratch[0] = alphaScratch[1] = alphaScratch[2] = alphaScratch[3] = 32768;
				l &= 255;
				j1 &= 255;
				
				int x, y;
				x = i2;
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
				
				// The row is flipped because stored rows run downward while y runs upward.
				int i = GetColorIndex(x, m_imageSource.Height - y - 1);
				int k = (256 - l) * (256 - j1);
				alphaScratch[0] += k * PaletteComponent(i, 0);
				alphaScratch[1] += k * PaletteComponent(i, 1);
				alphaScratch[2] += k * PaletteComponent(i, 2);
				alphaScratch[3] += k * PaletteComponent(i, 3);
				x = i2 + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				i = GetColorIndex(x, m_imageSource.Height - y - 1);
				k = l * (256 - j1);
				alphaScratch[0] += k * PaletteComponent(i, 0);
				alphaScratch[1] += k * PaletteComponent(i, 1);
				alphaScratch[2] += k * PaletteComponent(i, 2);
				alphaScratch[3] += k * PaletteComponent(i, 3);
				x = i2;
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
				i = GetColorIndex(x, m_imageSource.Height - y - 1);
				k = (256 - l) * j1;
				alphaScratch[0] += k * PaletteComponent(i, 0);
				alphaScratch[1] += k * PaletteComponent(i, 1);
				alphaScratch[2] += k * PaletteComponent(i, 2);
				alphaScratch[3] += k * PaletteComponent(i, 3);
				x = i2 + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				i = GetColorIndex(x, m_imageSource.Height - y - 1);
				k = l * j1;
				alphaScratch[0] += k * PaletteComponent(i, 0);
				alphaScratch[1] += k * PaletteComponent(i, 1);
				alphaScratch[2] += k * PaletteComponent(i, 2);
				alphaScratch[3] += k * PaletteComponent(i, 3);
				// Opacity scales alpha as (255 + a*opacity) >> 8, so a=255 at opacity 255 stays
				// 255.
				buffer[position] = ((255 + (alphaScratch[3] >> 16) * m_opacity >> 8) << 24) + ((alphaScratch[0] >> 16) << 16) + ((alphaScratch[1] >> 16) << 8) + (alphaScratch[2] >> 16);
				position++;
				m_transformation = ReferenceScope.UncheckQueue(m_transformation);
				height--;
			}
			while (height > 0);
		}
	}
}
