using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Area-averaging sampler for palette images, where the palette holds four bytes per index in
	/// component order 0 to 3.
	/// </summary>
	internal class DirectoryResolver : MenuItemManager
	{
		protected byte[] m_inputImageStrip;
		protected int m_imageWidth;
		protected int m_imageHeight;
		
		protected byte[] m_outputValues;
		
		protected int m_weightShift = 14;
		
		internal DirectoryResolver(PdfVisualImage visualImage, ReferenceScope transform, PaneLayout filter, byte[] palette, byte opacity) : base(visualImage, transform, filter, opacity)
		{
			m_sourcePixelShift = 1;
			
			m_outputValues = palette;
			
			m_imageWidth = visualImage.Width;
			m_imageHeight = visualImage.Height;
			
			// Only the first strip is read, so the whole image has to sit in Strips[0].
			m_inputImageStrip = (visualImage.ImageStream as PdfImageStream).Strips[0];
		}
		
		internal virtual int GetColorIndex(int x, int y)
		{
			return 0;
		}
		
		private int PaletteComponent(int index, int component)
		{
			int offset = index * 4 + component;
			// Indices past the palette's end read as 0 instead of throwing.
			return (uint)offset < (uint)m_outputValues.Length ? m_outputValues[offset] : 0;
		}
		
		internal virtual void GetColorIndices(int x, int y, int width, int height, byte[] resultBuffer)
		{
			
		}
		
		internal override void RenderLine(int[] buffer, int position, int line, int column, int height)
		{
			m_transformation.EnableXmlFile(line + m_nearestMapping, column + m_columnMapping, height);  // Initialize the pixel mapping.
			
			int[] alphaScratch = new int[4];
			int index = 0;
			uint scratchspace = m_imageFilter.FreeTemplate;
			int scratchspace2 = (int)scratchspace << 8;
			// Half the filter footprint in 8.8 units, subtracted so the footprint is centred on
			// the sample point.
			int half_rowsize = ((int)scratchspace * m_imageFilterOffset) >> 1;
			int half_divider = ((int)scratchspace * m_divider) >> 1;
			short[] weights = m_imageFilter.FreeEmulator;
			
			do
			{
				m_transformation.ResolveSymbol(ref line, ref column);
				line += m_interpolationX - half_rowsize;  // X coordinate for sampling in image
				column += m_interpolationY - half_divider; // Y coordinate for sampling in image
				
				// Initialize pixel sum for area averaging.
				alphaScratch[0] = alphaScratch[1] = alphaScratch[2] = alphaScratch[3] = 8192;
				int yc = (column >> 8);  // Translate to the floor integer coordinate.
				// Starting weight-table position for the partial first row, scaled by the row
				// step.
				int yr = (255 - (column & 255)) * m_divider2 >> 8;
				
				int area = 0;
				int xfo = line >> 8;
				int rxfo = (255 - (line & 255)) * m_rowSize >> 8;
				int rx = rxfo;
				// Note that the original vertical axis goes upwards, but the vertical axis in the stored pixel arrays always goes downwards.
				index = GetColorIndex(xfo, m_imageHeight - yc - 1);
				int xt = xfo;
				int yt = yc;
				
				while (true)
				{
					int dz = weights[yr];
					rx = rxfo;
					while (true)
					{
						// Weights are 14-bit fixed point; the + 8192 rounds the product back to 14
						// bits.
						int multiplication = dz * weights[rx] + 8192 >> m_weightShift;
						alphaScratch[0] += PaletteComponent(index, 0) * multiplication;
						alphaScratch[1] += PaletteComponent(index, 1) * multiplication;
						alphaScratch[2] += PaletteComponent(index, 2) * multiplication;
						alphaScratch[3] += PaletteComponent(index, 3) * multiplication;
						
						// Accumulate the summation of all areas
						area += multiplication;
						
						rx += m_rowSize;
						// The row ends once the table position passes the filter width times 256,
						// so the footprint sets the column count.
						if (rx >= scratchspace2)
						{
							break;
						}
						xt++; // Move one column in the image, horizontally right.
						index = GetColorIndex(xt, m_imageHeight - yt - 1);
					}
					
					yr += m_divider2;
					if (yr >= scratchspace2) // To next row of pixels to cover by accumulating area sums.
					{
						break;
					}
					
					xt = xfo; // Back to the leftmost column for the next row of the pixels.
					yt++;  // Move one row in the image, vertically up.
					index = GetColorIndex(xt, m_imageHeight - yt - 1);
				}
				
				// area stays nonzero only while the weight table has nonzero entries; an all-zero
				// footprint would divide by zero.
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
				
				// Opacity scales alpha with rounding: 255 * 255 + 255 >> 8 = 255.
				alphaScratch[3] = alphaScratch[3] * m_opacity + 255 >> 8;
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
				
				buffer[position] = alphaScratch[3] << 24 | alphaScratch[0] << 16 | alphaScratch[1] << 8 | alphaScratch[2];
				position++;
				
				// Advances the transform to the next output pixel.
				m_transformation = ReferenceScope.UncheckQueue(m_transformation);
				height--;
			}
			while (height > 0);
		}
	}
}
