/*
 * Bilinearly resamples an image stored as 3 bytes per pixel in the first strip of its stream. Each
 * step maps the next output position through the transformation, clamps the four neighbour
 * coordinates to the image edges, and blends their RGB bytes with fixed-point weights before
 * writing one ARGB int.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class ProcessDesigner : BuilderSite
	{
		internal ProcessDesigner(PdfVisualImage visualImage, ReferenceScope transform, byte opacity) : base(visualImage, transform, opacity)
		{
			m_sourcePixelShift = 3;
		}
		
		private static int ReadComponent(byte[] strip, int offset)
		{
			// Offsets outside the strip read as 0 instead of throwing.
			return (uint)offset < (uint)strip.Length ? strip[offset] : 0;
		}
		
		internal override void RenderLine(int[] buffer, int position, int line, int column, int height)
		{
			m_transformation.EnableXmlFile(line + m_nearestMapping, column + m_columnMapping, height);
			
			byte[] inputstrip = (m_imageSource.ImageStream as PdfImageStream).Strips[0];
			
			int width = m_imageSource.Width;
			int m_imageHeight = m_imageSource.Height;
			int[] alphaScratch = new int[3];
			
			do
			{
				int l = 0;
				int j1 = 0;
				// The result is 8-bit fixed point. Subtracting the half-pixel offset centres the
				// sample, so the integer parts give the first neighbour and the low bytes give the
				// fractions.
				m_transformation.ResolveSymbol(ref l, ref j1);
				l -= m_interpolationX;
				j1 -= m_interpolationY;
				int xx = l >> 8;
				int j = j1 >> 8;
				// The weights sum to 256*256, so this bias rounds the >>16 result. With l=128 and
				// j1=128, each neighbour gets 16384, which makes an even average.
				alphaScratch[0] = alphaScratch[1] = alphaScratch[2] = 32768;
				l &= 255;
				j1 &= 255;
				
				int i, k;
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
				// This is the byte offset of the first component: the row is flipped to stored
				// order, multiplied by the width, x is added, and the sum is multiplied by 3.
				i = ((m_imageSource.Height - y - 1) * width + x) * m_sourcePixelShift;
				k = (256 - l) * (256 - j1);
				alphaScratch[0] += k * ReadComponent(inputstrip, i++);
				alphaScratch[1] += k * ReadComponent(inputstrip, i++);
				alphaScratch[2] += k * ReadComponent(inputstrip, i);
				x = xx + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				i = ((m_imageSource.Height - y - 1) * width + x) * m_sourcePixelShift;
				k = l * (256 - j1);
				alphaScratch[0] += k * ReadComponent(inputstrip, i++);
				alphaScratch[1] += k * ReadComponent(inputstrip, i++);
				alphaScratch[2] += k * ReadComponent(inputstrip, i);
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
				i = ((m_imageSource.Height - y - 1) * width + x) * m_sourcePixelShift;
				k = (256 - l) * j1;
				alphaScratch[0] += k * ReadComponent(inputstrip, i++);
				alphaScratch[1] += k * ReadComponent(inputstrip, i++);
				alphaScratch[2] += k * ReadComponent(inputstrip, i);
				x = xx + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				i = ((m_imageSource.Height - y - 1) * width + x) * m_sourcePixelShift;
				k = l * j1;
				alphaScratch[0] += k * ReadComponent(inputstrip, i++);
				alphaScratch[1] += k * ReadComponent(inputstrip, i++);
				alphaScratch[2] += k * ReadComponent(inputstrip, i);
				// Alpha is the opacity byte itself and does not come from the image, while RGB are
				// the rounded weighted sums.
				buffer[position] = (m_opacity << 24) + ((alphaScratch[0] >> 16) << 16) + ((alphaScratch[1] >> 16) << 8) + (alphaScratch[2] >> 16);
				position++;
				// The transformation is replaced on each step by UncheckQueue's result. The loop
				// is a do-while, so it runs at least once even when height is 0.
				m_transformation = ReferenceScope.UncheckQueue(m_transformation);
				height--;
			}
			while (height > 0);
		}
	}
}
