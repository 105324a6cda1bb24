using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Area-averaging sampler for four-byte RGBA images with an optional soft mask.
	/// </summary>
	internal class PathInvoker : MenuItemManager
	{
		private BuilderSite m_softMask;
		protected byte[] m_inputImageStrip;
		protected int m_imageWidth;
		protected int m_imageHeight;
		
		protected int m_weightShift = 14;
		
		internal PathInvoker(PdfVisualImage visualImage, ReferenceScope transform, PaneLayout filter, byte opacity, BuilderSite softMask) : base(visualImage, transform, filter, opacity)
		{
			m_sourcePixelShift = 4;
			
			m_imageWidth = visualImage.Width;
			m_imageHeight = visualImage.Height;
			
			m_softMask = softMask;
			
			m_inputImageStrip = (visualImage.ImageStream as PdfImageStream).Strips[0];
		}
		
		private static int ReadComponent(byte[] strip, int offset)
		{
			return (uint)offset < (uint)strip.Length ? strip[offset] : 0;
		}
		
		internal override void RenderLine(int[] buffer, int position, int line, int column, int height)
		{
			m_transformation.EnableXmlFile(line + m_nearestMapping, column + m_columnMapping, height);  // Initialize the pixel mapping.
			
			int[] alphaScratch = new int[4];
			int index = 0;
			int jc = position;
			uint scratchspace = m_imageFilter.FreeTemplate;
			int scratchspace2 = (int)scratchspace << 8;
			int half_rowsize = ((int)scratchspace * m_imageFilterOffset) >> 1;
			int half_divider = ((int)scratchspace * m_divider) >> 1;
			short[] weights = m_imageFilter.FreeEmulator;
			
			// Soft-mask alpha is rendered for the same span before the main loop, because the loop
			// changes line and column.
			int[] miscBuffer = new int[height];
			
			if (m_softMask != null)
			{
				// The mask gets the original span start, so both sample the same output pixels.
				m_softMask.RenderLine(miscBuffer, 0, line, column, height);
			}
			
			do
			{
				m_transformation.ResolveSymbol(ref line, ref column);
				line += m_interpolationX - half_rowsize;  // X coordinate for sampling in image
				column += m_interpolationY - half_divider; // Y coordinate for sampling in image
				
				// Initialize pixel sum for area averaging.
				alphaScratch[0] = alphaScratch[1] = alphaScratch[2] = alphaScratch[3] = 8192;
				int yc = (column >> 8);  // Translate to the floor integer coordinate.
				int yr = (255 - (column & 255)) * m_divider2 >> 8;
				
				int area = 0;
				int xfo = line >> 8;
				int rxfo = (255 - (line & 255)) * m_rowSize >> 8;
				int rx = rxfo;
				int xs = xfo;
				int ys = yc;
				
				while (true)
				{
					int yt = ys;
					// Clamping the row and column separately repeats edge pixels instead of
					// reading past the image.
					if (yt < 0)
					{
						yt = 0;
					}
					else if (yt >= m_imageHeight)
					{
						yt = m_imageHeight - 1;
					}
					int dz = weights[yr];
					rx = rxfo;
					while (true)
					{
						int xt = xs;
						if (xt < 0)
						{
							xt = 0;
						}
						else if (xt >= m_imageWidth)
						{
							xt = m_imageWidth - 1;
						}
						// Find array index to the pixel in the input image to read.
						// Note that the original vertical axis goes upwards, but the vertical axis in the stored pixel arrays always goes downwards.
						index = ((m_imageHeight - yt - 1) * m_imageWidth + xt) * m_sourcePixelShift;
						int multiplication = dz * weights[rx] + 8192 >> m_weightShift;
						// Offsets outside the strip read as 0, so a short strip renders black and
						// transparent.
						alphaScratch[0] += ReadComponent(m_inputImageStrip, index) * multiplication;
						alphaScratch[1] += ReadComponent(m_inputImageStrip, index + 1) * multiplication;
						// Component 3 is alpha, averaged with the same weights as the colours.
						alphaScratch[2] += ReadComponent(m_inputImageStrip, index + 2) * multiplication;
						alphaScratch[3] += ReadComponent(m_inputImageStrip, index + 3) * multiplication;
						
						// Accumulate the summation of all areas
						area += multiplication;
						
						rx += m_rowSize;
						if (rx >= scratchspace2)
						{
							break;
						}
						xs++; // Move one column in the image, horizontally right.
					}
					
					yr += m_divider2;
					if (yr >= scratchspace2) // To next row of pixels to cover by accumulating area sums.
					{
						break;
					}
					
					xs = xfo; // Back to the leftmost column for the next row of the pixels.
					ys++;  // Move one row in the image, vertically up.
				}
				
				alphaScratch[0] /= area;  // Divide the accumulated sums, so it's an area average of the pixel values.
				alphaScratch[1] /= area;  // Divide the accumulated sums, so it's an area average of the pixel values.
				alphaScratch[2] /= area;  // Divide the accumulated sums, so it's an area average of the pixel values.
				alphaScratch[3] /= area;  // Divide the accumulated sums, so it's an area average of the pixel values.
				
				// Ensure that the output value is within its acceptable range.
				if (alphaScratch[0] < 0)
				{
					alphaScratch[0] = 0;
				}
				if (alphaScratch[1] < 0)
				{
					alphaScratch[1] = 0;
				}
				if (alphaScratch[2] < 0)
				{
					alphaScratch[2] = 0;
				}
				if (alphaScratch[3] < 0)
				{
					alphaScratch[3] = 0;
				}
				if (alphaScratch[3] > 255)
				{
					alphaScratch[3] = 255;
				}
				if (alphaScratch[0] > 255)
				{
					alphaScratch[0] = 255;
				}
				if (alphaScratch[1] > 255)
				{
					alphaScratch[1] = 255;
				}
				if (alphaScratch[2] > 255)
				{
					alphaScratch[2] = 255;
				}
				
				// Opacity is applied after clamping, so alpha stays within 0 to 255.
				buffer[jc] = ((alphaScratch[3] * m_opacity + 255 >> 8) << 24) + (alphaScratch[0]<<16) + (alphaScratch[1]<<8) + alphaScratch[2];
				jc++;
				
				m_transformation = ReferenceScope.UncheckQueue(m_transformation);
				height--;
			}
			while (height > 0);
			
			// With a mask, its low byte replaces the image alpha entirely, scaled by opacity; the
			// image's own alpha is discarded.
			if (m_softMask != null)
			{
				for (int i = 0; i < miscBuffer.Length; i++)
				{
					// position, not jc, because jc was advanced across the span.
					buffer[position + i] = buffer[position + i] & 0x00ffffff | (((miscBuffer[i] & 0xff) * m_opacity + 255 >> 8) << 24);
				}
			}
		}
	}
}
