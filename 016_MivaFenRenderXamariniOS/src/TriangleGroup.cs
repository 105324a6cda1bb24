/*
 * Resamples PDF image data into spans of packed 32-bit pixels, with one class for each source
 * layout: palette indices, packed sub-byte indices, four-byte samples, three-byte samples, and a
 * weighted-kernel variant. Each SearchBitmap call seeds the interpolator held in the base class
 * with the span start plus half a pixel. For each output pixel it then reads a fixed-point source
 * position from CopyWindow, samples nearby source pixels with edge clamping and bottom-up row
 * order, packs alpha and three channels into one int, and replaces the interpolator with what
 * CleanDrive returns. When a soft mask is given, it renders the same span first, and its values
 * then replace the alpha byte.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Resamples four-byte-per-pixel data through a separable weight table. The kernel support, the
	/// table and the per-axis step sizes come from inherited members, and the taps around each
	/// sample point are summed and then divided by the total weight.
	/// </summary>
	internal class TemplateOptions : XmlFileTree
	{
		/// <summary>
		/// Optional renderer whose output for the same span supplies each pixel's alpha byte.
		/// </summary>
		private ContextInfo softMask;

		/// <summary>
		/// Bytes of the first strip of the image stream, four per pixel, with rows stored
		/// bottom-up.
		/// </summary>
		protected byte[] namesInitialized;

		protected int lineEnabled;

		protected int outputLength;

		/// <summary>
		/// Shift that reduces the product of two table weights to a single weight; adding 8192
		/// first rounds the result to nearest.
		/// </summary>
		protected int idHeader = 14;

		internal TemplateOptions(MivaFen.Content.PdfVisualImage image, AssistantLayout interpolator, ProcessContext filter, byte alpha, ContextInfo softMask)
			: base(image, interpolator, filter, alpha)
		{
			nodeDisposed = 4;
			lineEnabled = image.Width;
			outputLength = image.Height;
			this.softMask = softMask;
			// The stream is cast with as, so a stream of any other type fails here with a
			// NullReferenceException.
			namesInitialized = (image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
		}

		internal override void SearchBitmap(int[] pixels, int offset, int x, int y, int count)
		{
			logMap.GenerateDrive((double)x + valuesEnabled, (double)y + parentContainer, count);
			int[] sums = new int[4];
			int index = 0;
			int startOffset = offset;
			uint support = generatorToken.ListBookmark;
			// The support expressed in the table's 8-bit fractional units; a support of 4 gives
			// 1024, and the row and column table indices stop once they reach it.
			int limit = (int)(support << 8);
			// Half the kernel footprint on each axis, used to move the sample point from the
			// kernel centre back to its first tap.
			int halfWidth = (int)support * fontList >> 1;
			int halfHeight = (int)support * optionsCache >> 1;
			short[] weights = generatorToken.ResolveConfig;
			int[] maskValues = new int[count];
			// The mask renders before the loop because CopyWindow overwrites x and y through ref,
			// so they no longer hold the span start afterwards.
			if (softMask != null)
			{
				softMask.SearchBitmap(maskValues, 0, x, y, count);
			}
			// The body runs at least once, so a pixel is written even when count is 0.
			do
			{
				logMap.CopyWindow(ref x, ref y);
				x += outputCount - halfWidth;
				y += colorLength - halfHeight;
				sums[0] = 8192;
				sums[1] = 8192;
				sums[2] = 8192;
				sums[3] = 8192;
				int startRow = y >> 8;
				// Starting table index for the row taps: the fraction up to the next source row,
				// scaled by the row step. With y & 255 = 55 and a step of 256, the index is 200.
				int rowWeight = (255 - (y & 255)) * lockMap >> 8;
				int weightSum = 0;
				int startColumn = x >> 8;
				int startColumnWeight = (255 - (x & 255)) * managerCache >> 8;
				int column = startColumn;
				int row = startRow;
				while (true)
				{
					// Taps outside the image repeat the edge row, and the column check below does
					// the same for columns.
					int clampedRow = row;
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else if (clampedRow >= outputLength)
					{
						clampedRow = outputLength - 1;
					}
					int rowFactor = weights[rowWeight];
					int columnWeight = startColumnWeight;
					while (true)
					{
						int clampedColumn = column;
						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else if (clampedColumn >= lineEnabled)
						{
							clampedColumn = lineEnabled - 1;
						}
						// Rows are flipped, so output row 0 reads the last stored row.
						index = ((outputLength - clampedRow - 1) * lineEnabled + clampedColumn) * nodeDisposed;
						int weight = rowFactor * weights[columnWeight] + 8192 >> idHeader;
						sums[0] += namesInitialized[index] * weight;
						sums[1] += namesInitialized[index + 1] * weight;
						sums[2] += namesInitialized[index + 2] * weight;
						sums[3] += namesInitialized[index + 3] * weight;
						weightSum += weight;
						columnWeight += managerCache;
						// The number of taps on each axis depends on the step and the starting
						// fraction, since a loop ends when its table index reaches limit.
						if (columnWeight >= limit)
						{
							break;
						}
						column++;
					}
					rowWeight += lockMap;
					if (rowWeight >= limit)
					{
						break;
					}
					column = startColumn;
					row++;
				}
				// A zero weight total would throw DivideByZeroException here.
				sums[0] /= weightSum;
				sums[1] /= weightSum;
				sums[2] /= weightSum;
				sums[3] /= weightSum;
				// The table holds shorts, so negative weights can push a channel below 0 or above
				// 255; each channel is clamped into byte range.
				if (sums[0] < 0)
				{
					sums[0] = 0;
				}
				if (sums[1] < 0)
				{
					sums[1] = 0;
				}
				if (sums[2] < 0)
				{
					sums[2] = 0;
				}
				if (sums[3] < 0)
				{
					sums[3] = 0;
				}
				if (sums[3] > 255)
				{
					sums[3] = 255;
				}
				if (sums[0] > 255)
				{
					sums[0] = 255;
				}
				if (sums[1] > 255)
				{
					sums[1] = 255;
				}
				if (sums[2] > 255)
				{
					sums[2] = 255;
				}
				// Alpha goes in the top byte, followed by the first three sample bytes. (a * alpha
				// + 255) >> 8 maps 255 at full alpha to 255 and maps 0 to 0.
				pixels[offset] = ((((sums[3] * (int)lockInitialized + 255) >> 8 << 24) | (sums[0] << 16)) | (sums[1] << 8)) | sums[2];
				offset++;
				logMap = AssistantLayout.CleanDrive(logMap);
				count--;
			}
			while (count > 0);
			if (softMask != null)
			{
				// Only the alpha byte changes: the low 24 bits are kept, and the mask pixel's low
				// byte, scaled by the constant alpha, becomes the top byte.
				for (int i = 0; i < maskValues.Length; i++)
				{
					pixels[startOffset + i] = (pixels[startOffset + i] & 16777215) + (((maskValues[i] & 255) * (int)lockInitialized + 255) >> 8 << 24);
				}
			}
		}
	}
	/// <summary>
	/// Base of the span renderers. It holds the image, the interpolator that maps output pixels to
	/// source positions, the constant alpha and the sampling offsets. SearchBitmap writes count
	/// packed pixels into pixels from offset for the span starting at x, y; here it does nothing.
	/// </summary>
	internal class ContextInfo
	{
		protected const int addressDisposed = 256;

		protected const int namesMap = 8;

		protected const int currentGenerator = 255;

		protected AssistantLayout logMap;

		protected MivaFen.Content.PdfVisualImage urlEnabled;

		/// <summary>
		/// Half a source pixel in 8-bit fixed point. Subtracting it lets the integer part name the
		/// first pixel of the 2x2 block and the fraction measure the distance from that pixel's
		/// centre.
		/// </summary>
		protected int outputCount;

		protected int colorLength;

		/// <summary>
		/// Added to x and y before seeding the interpolator, so that positions refer to pixel
		/// centres.
		/// </summary>
		protected double valuesEnabled;

		protected double parentContainer;

		/// <summary>
		/// Bytes per source pixel, set by each subclass and used to turn a row and column into a
		/// byte index.
		/// </summary>
		protected int nodeDisposed;

		/// <summary>
		/// Constant alpha from 0 to 255, combined with each output alpha.
		/// </summary>
		protected byte lockInitialized;

		internal AssistantLayout ShowAssembly
		{
			get
			{
				return logMap;
			}
			set
			{
				logMap = value;
			}
		}

		internal MivaFen.Content.PdfVisualImage ReduceTreeNode
		{
			get
			{
				return urlEnabled;
			}
		}

		internal ContextInfo(MivaFen.Content.PdfVisualImage image, AssistantLayout interpolator, byte alpha)
		{
			urlEnabled = image;
			logMap = interpolator;
			lockInitialized = alpha;
			valuesEnabled = (parentContainer = 0.5);
			outputCount = (colorLength = 128);
		}

		internal virtual void UnregisterServer()
		{
		}

		internal virtual void SearchBitmap(int[] pixels, int offset, int x, int y, int count)
		{
		}
	}
	/// <summary>
	/// Draws a palette image by bilinear interpolation over four palette entries per pixel.
	/// CheckStore supplies each index and returns 0 here, so every sample takes the first entry
	/// unless a subclass overrides it.
	/// </summary>
	internal class FileTree : ContextInfo
	{
		/// <summary>
		/// Four bytes per entry, in the same order they are packed into the output.
		/// </summary>
		private byte[] palette;

		internal FileTree(MivaFen.Content.PdfVisualImage image, AssistantLayout interpolator, byte[] palette, byte alpha)
			: base(image, interpolator, alpha)
		{
			nodeDisposed = 1;
			this.palette = palette;
		}

		internal virtual int CheckStore(int x, int y)
		{
			return 0;
		}

		internal override void SearchBitmap(int[] pixels, int offset, int x, int y, int count)
		{
			logMap.GenerateDrive((double)x + valuesEnabled, (double)y + parentContainer, count);
			int width = urlEnabled.Width;
			int height = urlEnabled.Height;
			int[] sums = new int[4];
			do
			{
				int sampleX = 0;
				int sampleY = 0;
				// sampleX and sampleY start at zero and receive the fixed-point source position.
				logMap.CopyWindow(ref sampleX, ref sampleY);
				sampleX -= outputCount;
				sampleY -= colorLength;
				// The arithmetic shift floors negative positions, and the mask below keeps the
				// fraction positive. For example, -50 gives left = -1 with fraction 206, and both
				// columns then clamp to 0.
				int left = sampleX >> 8;
				int top = sampleY >> 8;
				// The four weights always total 65536, so starting at 32768 rounds the later >> 16
				// to nearest. Fractions 64 and 128 give weights 24576, 8192, 24576 and 8192.
				sums[0] = 32768;
				sums[1] = 32768;
				sums[2] = 32768;
				sums[3] = 32768;
				sampleX &= 255;
				sampleY &= 255;
				int column = left;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				int row = top;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				// CheckStore receives the stored, bottom-up row index.
				int colorIndex = CheckStore(column, urlEnabled.Height - row - 1);
				int weight = (256 - sampleX) * (256 - sampleY);
				sums[0] += weight * (int)palette[4 * colorIndex];
				sums[1] += weight * (int)palette[4 * colorIndex + 1];
				sums[2] += weight * (int)palette[4 * colorIndex + 2];
				sums[3] += weight * (int)palette[4 * colorIndex + 3];
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				colorIndex = CheckStore(column, urlEnabled.Height - row - 1);
				weight = sampleX * (256 - sampleY);
				sums[0] += weight * (int)palette[4 * colorIndex];
				sums[1] += weight * (int)palette[4 * colorIndex + 1];
				sums[2] += weight * (int)palette[4 * colorIndex + 2];
				sums[3] += weight * (int)palette[4 * colorIndex + 3];
				column = left;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				row = top + 1;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				colorIndex = CheckStore(column, urlEnabled.Height - row - 1);
				weight = (256 - sampleX) * sampleY;
				sums[0] += weight * (int)palette[4 * colorIndex];
				sums[1] += weight * (int)palette[4 * colorIndex + 1];
				sums[2] += weight * (int)palette[4 * colorIndex + 2];
				sums[3] += weight * (int)palette[4 * colorIndex + 3];
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				colorIndex = CheckStore(column, urlEnabled.Height - row - 1);
				weight = sampleX * sampleY;
				sums[0] += weight * (int)palette[4 * colorIndex];
				sums[1] += weight * (int)palette[4 * colorIndex + 1];
				sums[2] += weight * (int)palette[4 * colorIndex + 2];
				sums[3] += weight * (int)palette[4 * colorIndex + 3];
				pixels[offset] = (((((255 + (sums[3] >> 16) * (int)lockInitialized) >> 8) << 24) | ((sums[0] >> 16) << 16)) | ((sums[1] >> 16) << 8)) | (sums[2] >> 16);
				offset++;
				logMap = AssistantLayout.CleanDrive(logMap);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Bilinear sampling of four-byte-per-pixel data with an optional soft mask. A sample whose
	/// fourth byte is 0 adds 255 to each of the three colour sums and nothing to alpha, so
	/// transparent neighbours blend in as white at zero opacity.
	/// </summary>
	internal class EmulatorLoader : ContextInfo
	{
		private ContextInfo softMask;

		internal EmulatorLoader(MivaFen.Content.PdfVisualImage image, AssistantLayout interpolator, byte alpha, ContextInfo softMask)
			: base(image, interpolator, alpha)
		{
			nodeDisposed = 4;
			this.softMask = softMask;
		}

		internal override void SearchBitmap(int[] pixels, int offset, int x, int y, int count)
		{
			logMap.GenerateDrive((double)x + valuesEnabled, (double)y + parentContainer, count);
			byte[] data = (urlEnabled.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int width = urlEnabled.Width;
			int height = urlEnabled.Height;
			int[] sums = new int[4];
			int[] maskValues = new int[count];
			int index;
			int startOffset = offset;
			if (softMask != null)
			{
				softMask.SearchBitmap(maskValues, 0, x, y, count);
			}
			do
			{
				int sampleX = 0;
				int sampleY = 0;
				logMap.CopyWindow(ref sampleX, ref sampleY);
				sampleX -= outputCount;
				sampleY -= colorLength;
				int left = sampleX >> 8;
				int top = sampleY >> 8;
				sums[0] = 32768;
				sums[1] = 32768;
				sums[2] = 32768;
				sums[3] = 32768;
				sampleX &= 255;
				sampleY &= 255;
				int column = left;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				int row = top;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				index = ((urlEnabled.Height - row - 1) * width + column) * nodeDisposed;
				int weight = (256 - sampleX) * (256 - sampleY);
				// index advances only in the else branch, and it is recomputed before each of the
				// four samples.
				if (data[index + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * data[index++];
					sums[1] += weight * data[index++];
					sums[2] += weight * data[index++];
					sums[3] += weight * data[index];
				}
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				index = ((urlEnabled.Height - row - 1) * width + column) * nodeDisposed;
				weight = sampleX * (256 - sampleY);
				if (data[index + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * data[index++];
					sums[1] += weight * data[index++];
					sums[2] += weight * data[index++];
					sums[3] += weight * data[index];
				}
				column = left;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				row = top + 1;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				index = ((urlEnabled.Height - row - 1) * width + column) * nodeDisposed;
				weight = (256 - sampleX) * sampleY;
				if (data[index + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * data[index++];
					sums[1] += weight * data[index++];
					sums[2] += weight * data[index++];
					sums[3] += weight * data[index];
				}
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				index = ((urlEnabled.Height - row - 1) * width + column) * nodeDisposed;
				weight = sampleX * sampleY;
				if (data[index + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * data[index++];
					sums[1] += weight * data[index++];
					sums[2] += weight * data[index++];
					sums[3] += weight * data[index];
				}
				// Alpha here is a * alpha / 255 with truncation; 200 at alpha 128 gives 100.
				pixels[offset] = ((((sums[3] >> 16) * (int)lockInitialized / 255 << 24) | ((sums[0] >> 16) << 16)) | ((sums[1] >> 16) << 8)) | (sums[2] >> 16);
				offset++;
				logMap = AssistantLayout.CleanDrive(logMap);
				count--;
			}
			while (count > 0);
			if (softMask != null)
			{
				for (int i = 0; i < maskValues.Length; i++)
				{
					pixels[startOffset + i] = (pixels[startOffset + i] & 16777215) + (((maskValues[i] & 255) * (int)lockInitialized + 255) >> 8 << 24);
				}
			}
		}
	}
	/// <summary>
	/// Bilinear sampling of three-byte-per-pixel data. Each pixel gets the constant alpha as its
	/// top byte.
	/// </summary>
	internal class TemplateEventArgs : ContextInfo
	{
		internal TemplateEventArgs(MivaFen.Content.PdfVisualImage image, AssistantLayout interpolator, byte alpha)
			: base(image, interpolator, alpha)
		{
			nodeDisposed = 3;
		}

		internal override void SearchBitmap(int[] pixels, int offset, int x, int y, int count)
		{
			logMap.GenerateDrive((double)x + valuesEnabled, (double)y + parentContainer, count);
			byte[] data = (urlEnabled.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int width = urlEnabled.Width;
			int height = urlEnabled.Height;
			// Only three sums are kept, because each pixel has just three bytes.
			int[] sums = new int[3];
			int index;
			do
			{
				int sampleX = 0;
				int sampleY = 0;
				logMap.CopyWindow(ref sampleX, ref sampleY);
				sampleX -= outputCount;
				sampleY -= colorLength;
				int left = sampleX >> 8;
				int top = sampleY >> 8;
				sums[0] = 32768;
				sums[1] = 32768;
				sums[2] = 32768;
				sampleX &= 255;
				sampleY &= 255;
				int column = left;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				int row = top;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				index = ((urlEnabled.Height - row - 1) * width + column) * nodeDisposed;
				int weight = (256 - sampleX) * (256 - sampleY);
				sums[0] += weight * data[index++];
				sums[1] += weight * data[index++];
				sums[2] += weight * data[index];
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				index = ((urlEnabled.Height - row - 1) * width + column) * nodeDisposed;
				weight = sampleX * (256 - sampleY);
				sums[0] += weight * data[index++];
				sums[1] += weight * data[index++];
				sums[2] += weight * data[index];
				column = left;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				row = top + 1;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				index = ((urlEnabled.Height - row - 1) * width + column) * nodeDisposed;
				weight = (256 - sampleX) * sampleY;
				sums[0] += weight * data[index++];
				sums[1] += weight * data[index++];
				sums[2] += weight * data[index];
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				index = ((urlEnabled.Height - row - 1) * width + column) * nodeDisposed;
				weight = sampleX * sampleY;
				sums[0] += weight * data[index++];
				sums[1] += weight * data[index++];
				sums[2] += weight * data[index];
				pixels[offset] = ((((int)lockInitialized << 24) | ((sums[0] >> 16) << 16)) | ((sums[1] >> 16) << 8)) | (sums[2] >> 16);
				offset++;
				logMap = AssistantLayout.CleanDrive(logMap);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Reads palette indices packed 1, 2, 4 or 8 to a byte, with the leftmost pixel in the high
	/// bits and each row rounded up to whole bytes. The palette sampling is inherited.
	/// </summary>
	internal class DeploymentCollection : ImageScope
	{
		private int bitMask;

		private int pixelsPerByte;

		private int rowStride;

		private int bitsPerComponent;

		internal DeploymentCollection(MivaFen.Content.PdfVisualImage image, AssistantLayout interpolator, byte[] palette, byte alpha)
			: base(image, interpolator, palette, alpha)
		{
			nodeDisposed = 1;
			bitsPerComponent = image.BitsPerComponent;
			// Integer division: 1 bit gives 8 pixels per byte, 2 gives 4, 4 gives 2, and 8 gives
			// 1.
			pixelsPerByte = 8 / bitsPerComponent;
			switch (bitsPerComponent)
			{
			case 1:
				bitMask = 1;
				// Rounds up so that a partial last byte counts; a width of 10 gives 2 bytes.
				rowStride = (image.Width + 7) / 8;
				break;
			case 2:
				bitMask = 3;
				rowStride = (image.Width + 3) / 4;
				break;
			case 4:
				bitMask = 15;
				rowStride = (image.Width + 1) / 2;
				break;
			// At 8 bits a row takes one byte per pixel.
			default:
				bitMask = 255;
				rowStride = image.Width;
				break;
			}
		}

		/// <summary>
		/// y is the stored row index. With 2 bits per component and x = 5: 4 pixels per byte, so
		/// byte 1 of the row and pixel 1 within it; the shift is (4 - 1 - 1) * 2 = 4, and mask 3
		/// keeps bits 5 and 4.
		/// </summary>
		internal override int CheckStore(int x, int y)
		{
			byte[] data = (urlEnabled.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int byteIndex = y * rowStride + x / pixelsPerByte;
			int pixelInByte = x % pixelsPerByte;
			int shift = (pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;
			return (int)(data[byteIndex] >> shift & bitMask);
		}
	}
	/// <summary>
	/// Passes x and y to the base class, and keeps an integer value and a reference to another
	/// ActivatorScope, so instances can be chained.
	/// </summary>
	internal class ActivatorScope : GroupDesigner
	{
		internal int captionAvailable;

		internal ActivatorScope generatorToken;

		internal ActivatorScope(double x, double y, int value)
			: base(x, y)
		{
			captionAvailable = value;
		}
	}
	/// <summary>
	/// Base with no-op virtual members; its CheckStore leaves x and y unchanged and returns 0.
	/// </summary>
	internal class IconDesigner
	{
		internal virtual void ResolveDirectory(double x, double y, int count)
		{
		}

		internal virtual void OrderStream(int count)
		{
		}

		internal virtual int CheckStore(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void PublishTextFile()
		{
		}
	}
}
