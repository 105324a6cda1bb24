/*
 * Samplers that turn a run of destination pixels into packed 32-bit colours read from the first
 * data strip of a PDF image. Each ReplaceTextFile passes the run start, shifted by categorySet and
 * parentQuery, to addressList.ClearBitmap. For each pixel it then takes a source position in
 * 1/256-pixel units from UpdateTreeNode, samples, packs the colour and replaces addressList with
 * ProcessFactory.EnablePath's result. SymbolProvider subclasses filter through a PathStream table
 * sized by BatchBuildEditor, IconAttribute subclasses blend palette entries bilinearly, and
 * EditorService blends RGBA bytes. An optional soft-mask sampler renders the same run first and
 * then supplies the alpha byte.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Filters a 1-bit image into opaque grey pixels; bits are packed eight per byte, most
	/// significant first, and each row is padded to whole bytes.
	/// </summary>
	internal class ToolboxFactory : StubHelper
	{
		private int bitMask;

		private int pixelsPerByte;

		private int rowStride;

		private byte[] sampleBuffer;

		internal ToolboxFactory(PdfVisualImage image, ProcessFactory factory, PathStream kernel, byte[] palette, byte opacity)
			: base(image, factory, kernel, palette, opacity)
		{
			nextFilter = 1;
			pixelsPerByte = 8;
			bitMask = 1;
			// Bytes per row, rounded up: a width of 10 pixels needs 2 bytes.
			rowStride = (nextFont + 7) / 8;
			// Starting scratch size; ReplaceTextFile swaps in a larger array when a footprint
			// needs more.
			sampleBuffer = new byte[65536];
		}

		/// <summary>
		/// Always yields 0; this sampler reads pixels through ClearAssistant instead.
		/// </summary>
		internal override int FormatAssembly(int x, int y)
		{
			return 0;
		}

		/// <summary>
		/// Copies a columns-by-rows block of bits, starting at (left, top) in data-row order, into
		/// output as one 0 or 1 byte per pixel. Rows outside the image are clamped to the first or
		/// last row. Columns left of the image repeat the row's first pixel, and columns past the
		/// right edge repeat the last bit read.
		/// </summary>
		internal override void ClearAssistant(int left, int top, int columns, int rows, byte[] output)
		{
			byte bit = 0;
			for (int i = 0; i < rows; i++)
			{
				int row = top + i;
				if (row < 0)
				{
					row = 0;
				}
				else if (row >= rootLog)
				{
					row = rootLog - 1;
				}
				int rowStart = row * rowStride;
				int j = 0;
				int column = left + j;
				if (column < 0)
				{
					// Bit 7 of the row's first byte is pixel 0.
					bit = (byte)(pathID[rowStart] >> 7);
					output[i * columns + j] = bit;
					j++;
					for (; left + j < 0; j++)
					{
						output[i * columns + j] = bit;
					}
				}
				// With left not negative, end is min(columns, width - left): width 10 and left 8
				// read columns 8 and 9.
				for (int end = Math.Min(columns, nextFont - left - j); j < end; j++)
				{
					column = left + j;
					// Column c sits in byte c / 8 at bit 7 - c % 8; column 10 is byte 1, shift 5.
					int byteIndex = row * rowStride + column / pixelsPerByte;
					int pixelInByte = column % pixelsPerByte;
					int shift = 7 - pixelInByte;
					bit = (byte)((pathID[byteIndex] >> shift) & bitMask);
					output[i * columns + j] = bit;
				}
				for (; j < columns; j++)
				{
					output[i * columns + j] = bit;
				}
			}
		}

		/// <summary>
		/// Each bit is scaled to 0 or 255 and weighted by the product of row and column kernel
		/// weights; the sum is divided by the weight total and clamped to 0..255.
		/// </summary>
		internal override void ReplaceTextFile(int[] pixels, int offset, int x, int y, int count)
		{
			addressList.ClearBitmap(x + categorySet, y + parentQuery, count);
			int value = 0;
			int sample = 0;
			uint taps = rootVersion.LoadPath;
			// span is the table length (taps * 256); xShift and yShift are half the footprint in
			// 1/256 source pixels, moving the position from the filter centre to its corner. Two
			// taps at footprint 512 give a shift of 512, two source pixels.
			int span = (int)taps << 8;
			int xShift = (int)taps * syncObjectCount >> 1;
			int yShift = (int)taps * lineCollection >> 1;
			short[] weights = rootVersion.ListOutline;
			do
			{
				addressList.UpdateTreeNode(ref x, ref y);
				x += activeMessage - xShift;
				y += rootColor - yShift;
				// 8192 is half of 16384; with weights totalling about 16384 the later division
				// rounds to nearest.
				value = 8192;
				int startRow = y >> 8;
				// Starting table index: the inverted fraction scaled by the step, so fraction 255
				// starts at 0.
				int weightY = ((255 - (y & 255)) * syncObjectSet) >> 8;
				int total = 0;
				int startColumn = x >> 8;
				int weightX = ((255 - (x & 255)) * lastVariable) >> 8;
				int firstWeightX = weightX;
				// Samples the walk will take, ceiling((span - start) / step): span 512, start 0,
				// step 128 give 4, reading table entries 0, 128, 256 and 384.
				int columns = (span - weightX + lastVariable - 1) / lastVariable;
				int rows = (span - weightY + syncObjectSet - 1) / syncObjectSet;
				// Computed as long so a large block cannot overflow int before the size check.
				long needed = (long)columns * rows;
				if (needed > sampleBuffer.Length)
				{
					sampleBuffer = new byte[needed];
				}
				// Requested in flipped data-row order, so the block covers source rows startRow
				// through startRow + rows - 1.
				ClearAssistant(startColumn, rootLog - startRow - rows, columns, rows, sampleBuffer);
				int sampleRow = 0;
				while (true)
				{
					int rowWeight = weights[weightY];
					weightX = firstWeightX;
					int sampleColumn = 0;
					while (true)
					{
						sample = 255 * sampleBuffer[sampleRow * columns + sampleColumn];
						// Product of two 14-bit weights, rounded back by +8192 before the shift:
						// 16384 * 16384 gives 16384 when lastFont is 14.
						int weight = (rowWeight * weights[weightX] + 8192) >> lastFont;
						value += sample * weight;
						total += weight;
						weightX += lastVariable;
						if (weightX >= span)
						{
							break;
						}
						sampleColumn++;
					}
					weightY += syncObjectSet;
					if (weightY >= span)
					{
						break;
					}
					sampleRow++;
				}
				// total sums the integer weights actually used, so the result stays a weighted
				// mean even when they miss 16384.
				value /= total;
				if (value < 0)
				{
					value = 0;
				}
				else if (value > 255)
				{
					value = 255;
				}
				// -16777216 is 0xFF000000: fully opaque, with the grey value in all three lower
				// bytes.
				pixels[offset] = -16777216 + (value << 16) + (value << 8) + value;
				offset++;
				addressList = ProcessFactory.EnablePath(addressList);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Index lookup for 1-, 2- and 4-bit packed images; coordinates are clamped, so reads past an
	/// edge repeat the edge pixel.
	/// </summary>
	internal class SolutionLoader : StubHelper
	{
		private int mask;

		private int pixelsPerByte;

		private int rowStride;

		private int bitsPerComponent;

		internal SolutionLoader(PdfVisualImage image, ProcessFactory factory, PathStream kernel, byte[] palette, byte opacity)
			: base(image, factory, kernel, palette, opacity)
		{
			nextFilter = 1;
			bitsPerComponent = image.BitsPerComponent;
			// 1 bit gives 8 pixels per byte, 2 gives 4, and 4 gives 2.
			pixelsPerByte = 8 / bitsPerComponent;
			switch (bitsPerComponent)
			{
			case 1:
				mask = 1;
				// Strides round each row up to whole bytes; width 5 at 2 bits needs (5 + 3) / 4 =
				// 2 bytes.
				rowStride = (nextFont + 7) / 8;
				break;
			case 2:
				mask = 3;
				rowStride = (nextFont + 3) / 4;
				break;
			case 4:
				mask = 15;
				rowStride = (nextFont + 1) / 2;
				break;
			default:
				mask = 255;
				break;
			}
		}

		internal override int FormatAssembly(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (x >= nextFont)
			{
				x = nextFont - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= rootLog)
			{
				y = rootLog - 1;
			}
			// Packing is most significant first: at 2 bits, x = 5 is byte 1 with shift (4 - 1 - 1)
			// * 2 = 4, in bits 5..4.
			int byteIndex = y * rowStride + x / pixelsPerByte;
			int pixelInByte = x % pixelsPerByte;
			int shift = (pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;
			return (pathID[byteIndex] >> shift) & mask;
		}

		/// <summary>
		/// Fills a columns-by-rows block of indices from (left, top) in data-row order, clamping
		/// every row and column so the block may hang off any edge.
		/// </summary>
		internal override void ClearAssistant(int left, int top, int columns, int rows, byte[] output)
		{
			for (int i = 0; i < rows; i++)
			{
				int row = top + i;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= rootLog)
				{
					row = rootLog - 1;
				}
				for (int j = 0; j < columns; j++)
				{
					int column = left + j;
					if (column < 0)
					{
						column = 0;
					}
					if (column >= nextFont)
					{
						column = nextFont - 1;
					}
					int byteIndex = row * rowStride + column / pixelsPerByte;
					int pixelInByte = column % pixelsPerByte;
					int shift = (pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;
					output[i * columns + j] = (byte)((pathID[byteIndex] >> shift) & mask);
				}
			}
		}
	}
	/// <summary>
	/// Shared state for the kernel samplers: the PathStream table plus each axis's footprint and
	/// step in 1/256 units. The step fields start at zero, and with a zero step the kernel walk
	/// never advances, so BatchBuildEditor has to run before ReplaceTextFile.
	/// </summary>
	internal class SymbolProvider : TreeNodeContext
	{
		protected PathStream rootVersion;

		/// <summary>
		/// Horizontal footprint per tap, in 1/256 source pixels.
		/// </summary>
		protected int syncObjectCount;

		/// <summary>
		/// Vertical footprint per tap, in 1/256 source pixels.
		/// </summary>
		protected int lineCollection;

		/// <summary>
		/// Table-index step per source column.
		/// </summary>
		protected int lastVariable;

		/// <summary>
		/// Table-index step per source row.
		/// </summary>
		protected int syncObjectSet;

		/// <summary>
		/// Upper bound on each axis scale and on their product.
		/// </summary>
		private double maxScale;

		private double scaleFactorX;

		private double scaleFactorY;

		internal SymbolProvider(PdfVisualImage image, ProcessFactory factory, PathStream kernel, byte opacity)
			: base(image, factory, opacity)
		{
			nextFilter = 1;
			scaleFactorX = (scaleFactorY = 1.0);
			maxScale = 200.0;
			rootVersion = kernel;
		}

		/// <summary>
		/// Derives footprints and steps from the scales in addressList.SearchTemplate. Scales below
		/// 1 are raised to 1, so the kernel is never narrower than a source pixel, and caps bound
		/// the number of samples per output pixel.
		/// </summary>
		internal override void BatchBuildEditor()
		{
			double xScale = addressList.SearchTemplate.XScale;
			double yScale = addressList.SearchTemplate.YScale;
			// xScale is scaled so that its product with the old yScale equals maxScale, then
			// yScale is rescaled against the new xScale.
			if (xScale * yScale > maxScale)
			{
				xScale = xScale * maxScale / (xScale * yScale);
				yScale = yScale * maxScale / (xScale * yScale);
			}
			if (xScale < 1.0)
			{
				xScale = 1.0;
			}
			if (yScale < 1.0)
			{
				yScale = 1.0;
			}
			if (xScale > maxScale)
			{
				xScale = maxScale;
			}
			if (yScale > maxScale)
			{
				yScale = maxScale;
			}
			xScale *= scaleFactorX;
			yScale *= scaleFactorY;
			if (xScale < 1.0)
			{
				xScale = 1.0;
			}
			if (yScale < 1.0)
			{
				yScale = 1.0;
			}
			// xScale 2 gives footprint 512 and step 128, so two taps read 4 columns; xScale 1
			// gives 256 and 256, which is two columns.
			syncObjectCount = (int)(xScale * 256.0 + 0.5);
			lastVariable = (int)(1.0 / xScale * 256.0 + 0.5);
			lineCollection = (int)(yScale * 256.0 + 0.5);
			syncObjectSet = (int)(1.0 / yScale * 256.0 + 0.5);
		}
	}

	/// <summary>
	/// Kernel sampler for four bytes per pixel, filtering all four channels; the fourth becomes
	/// alpha scaled by managerInstance, unless a soft mask replaces it.
	/// </summary>
	internal class MenuItemInvoker : SymbolProvider
	{
		private TreeNodeContext maskSource;

		protected byte[] pathID;

		protected int nextFont;

		protected int rootLog;

		protected int lastFont = 14;

		internal MenuItemInvoker(PdfVisualImage image, ProcessFactory factory, PathStream kernel, byte opacity, TreeNodeContext softMask)
			: base(image, factory, kernel, opacity)
		{
			nextFilter = 4;
			nextFont = image.Width;
			rootLog = image.Height;
			maskSource = softMask;
			// The as cast yields null for any other stream type, so the image stream must be a
			// PdfImageStream.
			pathID = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void ReplaceTextFile(int[] pixels, int offset, int x, int y, int count)
		{
			addressList.ClearBitmap(x + categorySet, y + parentQuery, count);
			int[] sums = new int[4];
			int index = 0;
			int firstOffset = offset;
			uint taps = rootVersion.LoadPath;
			int span = (int)taps << 8;
			int xShift = (int)taps * syncObjectCount >> 1;
			int yShift = (int)taps * lineCollection >> 1;
			short[] weights = rootVersion.ListOutline;
			int[] maskValues = new int[count];
			// Rendered before the loop because UpdateTreeNode changes x and y through ref.
			maskSource?.ReplaceTextFile(maskValues, 0, x, y, count);
			do
			{
				addressList.UpdateTreeNode(ref x, ref y);
				x += activeMessage - xShift;
				y += rootColor - yShift;
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 8192)));
				int startRow = y >> 8;
				int weightY = ((255 - (y & 255)) * syncObjectSet) >> 8;
				int total = 0;
				int startColumn = x >> 8;
				int weightX = ((255 - (x & 255)) * lastVariable) >> 8;
				int firstWeightX = weightX;
				int column = startColumn;
				int row = startRow;
				while (true)
				{
					// Clamping rows and columns repeats edge pixels beyond the image.
					int clampedRow = row;
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else if (clampedRow >= rootLog)
					{
						clampedRow = rootLog - 1;
					}
					int rowWeight = weights[weightY];
					weightX = firstWeightX;
					while (true)
					{
						int clampedColumn = column;
						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else if (clampedColumn >= nextFont)
						{
							clampedColumn = nextFont - 1;
						}
						// Rows are flipped, so source row 0 is the last data row; each pixel spans
						// nextFilter bytes.
						index = ((rootLog - clampedRow - 1) * nextFont + clampedColumn) * nextFilter;
						int weight = (rowWeight * weights[weightX] + 8192) >> lastFont;
						sums[0] += pathID[index] * weight;
						sums[1] += pathID[index + 1] * weight;
						sums[2] += pathID[index + 2] * weight;
						sums[3] += pathID[index + 3] * weight;
						total += weight;
						weightX += lastVariable;
						if (weightX >= span)
						{
							break;
						}
						column++;
					}
					weightY += syncObjectSet;
					if (weightY >= span)
					{
						break;
					}
					column = startColumn;
					row++;
				}
				sums[0] /= total;
				sums[1] /= total;
				sums[2] /= total;
				sums[3] /= total;
				// Clamps hold each channel in 0..255 if any weights are negative or rounding
				// overshoots.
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
				// Alpha is (a * managerInstance + 255) >> 8: a 128 with managerInstance 255 gives
				// 128.
				pixels[offset] = ((((sums[3] * managerInstance + 255) >> 8) << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2]);
				offset++;
				addressList = ProcessFactory.EnablePath(addressList);
				count--;
			}
			while (count > 0);
			if (maskSource != null)
			{
				for (int i = 0; i < maskValues.Length; i++)
				{
					// Keeps the colour bytes and takes alpha from the mask pixel's low byte,
					// scaled the same way.
					pixels[firstOffset + i] = (pixels[firstOffset + i] & 16777215) + ((((maskValues[i] & 255) * managerInstance + 255) >> 8) << 24);
				}
			}
		}
	}
	/// <summary>
	/// Same kernel filtering for three bytes per pixel, with no alpha channel in the data.
	/// </summary>
	internal class RegistryContext : SymbolProvider
	{
		protected byte[] pathID;

		protected int nextFont;

		protected int rootLog;

		protected int lastFont = 14;

		internal RegistryContext(PdfVisualImage image, ProcessFactory factory, PathStream kernel, byte opacity)
			: base(image, factory, kernel, opacity)
		{
			nextFilter = 3;
			nextFont = image.Width;
			rootLog = image.Height;
			pathID = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void ReplaceTextFile(int[] pixels, int offset, int x, int y, int count)
		{
			addressList.ClearBitmap(x + categorySet, y + parentQuery, count);
			int[] sums = new int[3];
			int index = 0;
			uint taps = rootVersion.LoadPath;
			int span = (int)taps << 8;
			int xShift = (int)taps * syncObjectCount >> 1;
			int yShift = (int)taps * lineCollection >> 1;
			short[] weights = rootVersion.ListOutline;
			do
			{
				addressList.UpdateTreeNode(ref x, ref y);
				x += activeMessage - xShift;
				y += rootColor - yShift;
				sums[0] = (sums[1] = (sums[2] = 8192));
				int startRow = y >> 8;
				int weightY = ((255 - (y & 255)) * syncObjectSet) >> 8;
				int total = 0;
				int startColumn = x >> 8;
				int weightX = ((255 - (x & 255)) * lastVariable) >> 8;
				int firstWeightX = weightX;
				int column = startColumn;
				int row = startRow;
				while (true)
				{
					int clampedRow = row;
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else if (clampedRow >= rootLog)
					{
						clampedRow = rootLog - 1;
					}
					int rowWeight = weights[weightY];
					weightX = firstWeightX;
					while (true)
					{
						int clampedColumn = column;
						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else if (clampedColumn >= nextFont)
						{
							clampedColumn = nextFont - 1;
						}
						index = ((rootLog - clampedRow - 1) * nextFont + clampedColumn) * nextFilter;
						int weight = (rowWeight * weights[weightX] + 8192) >> lastFont;
						sums[0] += pathID[index] * weight;
						sums[1] += pathID[index + 1] * weight;
						sums[2] += pathID[index + 2] * weight;
						total += weight;
						weightX += lastVariable;
						if (weightX >= span)
						{
							break;
						}
						column++;
					}
					weightY += syncObjectSet;
					if (weightY >= span)
					{
						break;
					}
					column = startColumn;
					row++;
				}
				sums[0] /= total;
				sums[1] /= total;
				sums[2] /= total;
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
				// (255 * m + 255) >> 8 equals m for any byte m: 100 gives 25755 >> 8 = 100.
				pixels[offset] = (((255 * managerInstance + 255) >> 8) << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
				offset++;
				addressList = ProcessFactory.EnablePath(addressList);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Packed 1-, 2- and 4-bit index lookup without clamping; IconAttribute clamps the coordinates
	/// before calling it.
	/// </summary>
	internal class IconList : IconAttribute
	{
		private int mask;

		private int pixelsPerByte;

		private int rowStride;

		private int bitsPerComponent;

		internal IconList(PdfVisualImage image, ProcessFactory factory, byte[] palette, byte opacity)
			: base(image, factory, palette, opacity)
		{
			nextFilter = 1;
			bitsPerComponent = image.BitsPerComponent;
			pixelsPerByte = 8 / bitsPerComponent;
			switch (bitsPerComponent)
			{
			case 1:
				mask = 1;
				rowStride = (image.Width + 7) / 8;
				break;
			case 2:
				mask = 3;
				rowStride = (image.Width + 3) / 4;
				break;
			case 4:
				mask = 15;
				rowStride = (image.Width + 1) / 2;
				break;
			default:
				mask = 255;
				break;
			}
		}

		internal override int FormatAssembly(int x, int y)
		{
			byte[] data = (currentWrapper.ImageStream as PdfImageStream).Strips[0];
			int byteIndex = y * rowStride + x / pixelsPerByte;
			int pixelInByte = x % pixelsPerByte;
			int shift = (pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;
			return (data[byteIndex] >> shift) & mask;
		}
	}
	/// <summary>
	/// One byte per index with rows width bytes apart, using the image's own palette.
	/// </summary>
	internal class ControlResolver : IconAttribute
	{
		internal ControlResolver(PdfVisualImage image, ProcessFactory factory, byte opacity)
			: base(image, factory, image.Palette, opacity)
		{
			nextFilter = 1;
		}

		internal override int FormatAssembly(int x, int y)
		{
			return (currentWrapper.ImageStream as PdfImageStream).Strips[0][y * currentWrapper.Width + x];
		}
	}
	/// <summary>
	/// Bilinear sampler for palette images; FormatAssembly maps a pixel to an index, and each
	/// palette entry is four bytes.
	/// </summary>
	internal class IconAttribute : TreeNodeContext
	{
		private byte[] palette;

		internal IconAttribute(PdfVisualImage image, ProcessFactory factory, byte[] palette, byte opacity)
			: base(image, factory, opacity)
		{
			nextFilter = 1;
			this.palette = palette;
		}

		internal virtual int FormatAssembly(int x, int y)
		{
			return 0;
		}

		/// <summary>
		/// Blends the four nearest source pixels, clamping each neighbour to the image so edges
		/// repeat.
		/// </summary>
		internal override void ReplaceTextFile(int[] pixels, int offset, int x, int y, int count)
		{
			addressList.ClearBitmap(x + categorySet, y + parentQuery, count);
			int width = currentWrapper.Width;
			int height = currentWrapper.Height;
			int[] sums = new int[4];
			do
			{
				// Zeroed for every pixel, unlike the kernel samplers, which pass x and y through.
				int sourceX = 0;
				int sourceY = 0;
				addressList.UpdateTreeNode(ref sourceX, ref sourceY);
				sourceX -= activeMessage;
				sourceY -= rootColor;
				// Position in 1/256 pixels: >> 8 gives the whole pixel and & 255 the fraction.
				int left = sourceX >> 8;
				int top = sourceY >> 8;
				// 32768 is half of the 65536 removed by the final >> 16, so that shift rounds.
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 32768)));
				sourceX &= 255;
				sourceY &= 255;
				int column = Math.Max(0, Math.Min(width - 1, left));
				int row = Math.Max(0, Math.Min(height - 1, top));
				int colorIndex = FormatAssembly(column, currentWrapper.Height - row - 1);
				// Weights: (left, top) gets (lockInstance - fx)(lockInstance - fy), the right
				// neighbour fx(lockInstance - fy), the lower one (lockInstance - fx)fy, the
				// diagonal fx * fy.
				int weight = (lockInstance - sourceX) * (lockInstance - sourceY);
				sums[0] += weight * palette[4 * colorIndex];
				sums[1] += weight * palette[4 * colorIndex + 1];
				sums[2] += weight * palette[4 * colorIndex + 2];
				sums[3] += weight * palette[4 * colorIndex + 3];
				column = Math.Max(0, Math.Min(width - 1, left + 1));
				colorIndex = FormatAssembly(column, currentWrapper.Height - row - 1);
				weight = sourceX * (lockInstance - sourceY);
				sums[0] += weight * palette[4 * colorIndex];
				sums[1] += weight * palette[4 * colorIndex + 1];
				sums[2] += weight * palette[4 * colorIndex + 2];
				sums[3] += weight * palette[4 * colorIndex + 3];
				column = Math.Max(0, Math.Min(width - 1, left));
				row = Math.Max(0, Math.Min(height - 1, top + 1));
				colorIndex = FormatAssembly(column, currentWrapper.Height - row - 1);
				weight = (lockInstance - sourceX) * sourceY;
				sums[0] += weight * palette[4 * colorIndex];
				sums[1] += weight * palette[4 * colorIndex + 1];
				sums[2] += weight * palette[4 * colorIndex + 2];
				sums[3] += weight * palette[4 * colorIndex + 3];
				column = Math.Max(0, Math.Min(width - 1, left + 1));
				colorIndex = FormatAssembly(column, currentWrapper.Height - row - 1);
				weight = sourceX * sourceY;
				sums[0] += weight * palette[4 * colorIndex];
				sums[1] += weight * palette[4 * colorIndex + 1];
				sums[2] += weight * palette[4 * colorIndex + 2];
				sums[3] += weight * palette[4 * colorIndex + 3];
				pixels[offset] = (((255 + (sums[3] >> 16) * managerInstance) >> 8) << 24) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + (sums[2] >> 16);
				offset++;
				addressList = ProcessFactory.EnablePath(addressList);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Bilinear sampler for four-byte pixels read directly from the strip.
	/// </summary>
	internal class EditorService : TreeNodeContext
	{
		private TreeNodeContext maskSource;

		internal EditorService(PdfVisualImage image, ProcessFactory factory, byte opacity, TreeNodeContext softMask)
			: base(image, factory, opacity)
		{
			nextFilter = 4;
			maskSource = softMask;
		}

		internal override void ReplaceTextFile(int[] pixels, int offset, int x, int y, int count)
		{
			addressList.ClearBitmap(x + categorySet, y + parentQuery, count);
			byte[] data = (currentWrapper.ImageStream as PdfImageStream).Strips[0];
			int width = currentWrapper.Width;
			int height = currentWrapper.Height;
			int[] sums = new int[4];
			int[] maskValues = new int[count];
			int firstOffset = offset;
			maskSource?.ReplaceTextFile(maskValues, 0, x, y, count);
			do
			{
				int sourceX = 0;
				int sourceY = 0;
				addressList.UpdateTreeNode(ref sourceX, ref sourceY);
				sourceX -= activeMessage;
				sourceY -= rootColor;
				int left = sourceX >> 8;
				int top = sourceY >> 8;
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 32768)));
				sourceX &= 255;
				sourceY &= 255;
				int column = Math.Max(0, Math.Min(width - 1, left));
				int row = Math.Max(0, Math.Min(height - 1, top));
				int index = ((currentWrapper.Height - row - 1) * width + column) * nextFilter;
				int weight = (lockInstance - sourceX) * (lockInstance - sourceY);
				// A texel with a zero fourth byte adds 255 to each colour sum and nothing to
				// alpha.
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
				column = Math.Max(0, Math.Min(width - 1, left + 1));
				index = ((currentWrapper.Height - row - 1) * width + column) * nextFilter;
				weight = sourceX * (lockInstance - sourceY);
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
				column = Math.Max(0, Math.Min(width - 1, left));
				row = Math.Max(0, Math.Min(height - 1, top + 1));
				index = ((currentWrapper.Height - row - 1) * width + column) * nextFilter;
				weight = (lockInstance - sourceX) * sourceY;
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
				column = Math.Max(0, Math.Min(width - 1, left + 1));
				index = ((currentWrapper.Height - row - 1) * width + column) * nextFilter;
				weight = sourceX * sourceY;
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
				// Alpha is a * managerInstance / 255, so a = 255 gives managerInstance.
				pixels[offset] = (((sums[3] >> 16) * managerInstance / 255 << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16));
				offset++;
				addressList = ProcessFactory.EnablePath(addressList);
				count--;
			}
			while (count > 0);
			if (maskSource != null)
			{
				for (int i = 0; i < maskValues.Length; i++)
				{
					pixels[firstOffset + i] = (pixels[firstOffset + i] & 16777215) + ((((maskValues[i] & 255) * managerInstance + 255) >> 8) << 24);
				}
			}
		}
	}
}
