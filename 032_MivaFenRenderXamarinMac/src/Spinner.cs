/*
 * Samplers that fill a run of ARGB ints from a PDF image under a transform, one pixel per
 * iteration. valuesHandle is primed by SearchBookmark, yields each source position in 1/256-pixel
 * units from ProcessSelection, and is advanced with ComponentLoader.SortProject. QueueProvider,
 * BitmapCollection and PackageType sum a PackageEditor kernel over a tap grid in 14-bit fixed
 * point; MenuItemInfo, ServerQueue and CommandContext blend four neighbours bilinearly. Source
 * rows are indexed from the bottom as height - y - 1, and alpha is scaled by pathPosition.
 */
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Sampler for 1-bit images with rows padded to whole bytes; a set bit becomes 255 and the
	/// output is opaque gray.
	/// </summary>
	internal class BitmapCollection : QueueProvider
	{
		int bitMask, bitsPerByte, bytesPerRow;
		byte[] sampleBuffer;

		internal BitmapCollection(MivaFen.Content.PdfVisualImage image, ComponentLoader transform, PackageEditor filter, byte[] palette, byte alpha)
			: base(image, transform, filter, palette, alpha)
		{
			parentFont = 1;
			bitsPerByte = 8;
			bitMask = 1;
			// Rounds the bit width up to bytes: a width of 10 gives 2 bytes.
			bytesPerRow = (sessionCache + 7) >> 3;
			// Holds the unpacked tap window for one output pixel, so columns * rows must fit.
			sampleBuffer = new byte[65536];
		}

		internal override int RemoveIcon(int x, int y)
		{
			return 0;
		}

		/// <summary>
		/// Unpacks a width × height window of bits, most significant bit first, into samples as 0
		/// or 1. Rows outside the image clamp to the first or last row. Columns left of 0 repeat
		/// the row's pixel 0, and columns past the right edge repeat the last sample produced.
		/// </summary>
		internal override void QuoteDockingPane(int startX, int startY, int width, int height, byte[] samples)
		{
			int sourceRow, rowOffset, byteIndex, bitIndex, shift, sourceX, column, end, row;
			byte sample = 0;
			for (row = 0; row < height; row++)
			{
				sourceRow = startY + row;
				if (sourceRow < 0)
					sourceRow = 0;
				else if (sourceRow >= currentCancel)
					sourceRow = currentCancel - 1;

				rowOffset = sourceRow * bytesPerRow;

				column = 0;
				if (startX + column < 0)
				{
					sample = (byte)(parentManager[rowOffset] >> 7);
					samples[row * width + column] = sample;
					column++;

					for (; startX + column < 0; column++)
						samples[row * width + column] = sample;
				}

				// end stops at the right edge: width 8 at startX 5 on a 10-pixel image reads
				// columns 0..4, which are sources 5..9.
				for (end = System.Math.Min(width, sessionCache - startX - column); column < end; column++)
				{
					sourceX = startX + column;
					byteIndex = sourceRow * bytesPerRow + sourceX / bitsPerByte;
					bitIndex = sourceX % bitsPerByte;
					shift = 7 - bitIndex;

					sample = (byte)((parentManager[byteIndex] >> shift) & bitMask);
					samples[row * width + column] = sample;
				}

				for (; column < width; column++)
					samples[row * width + column] = sample;
			}
		}

		/// <summary>
		/// Filters each output pixel over the kernel's tap grid. The needed source window is
		/// unpacked once into sampleBuffer, then each bit, scaled to 0 or 255, is weighted by a row
		/// entry times a column entry.
		/// </summary>
		internal override void RegisterEmulator(int[] output, int offset, int x, int y, int count)
		{
			valuesHandle.SearchBookmark(x + captionHeader, y + parentUrl, count);

			int sum = 0;
			int value = 0;
			PackageEditor kernel = namesPosition;
			uint taps = kernel.CleanDisk;
			int kernelEnd, offsetX, offsetY;
			// kernelEnd is the table length; offsetX and offsetY move the position back by half of
			// taps times the step, so the taps straddle it.
			kernelEnd = (int)taps << 8;
			offsetX = ((int)taps * rootReason) >> 1;
			offsetY = ((int)taps * pathCollection) >> 1;
			short[] weights = kernel.CloseDatabase;
			// One pixel is written before count is tested, so count is expected to be at least 1.
			do
			{
				valuesHandle.ProcessSelection(ref x, ref y);
				x += parentLine - offsetX;
				y += variableDisposed - offsetY;

				// 8192 is half of 16384, so when totalWeight sums to about 16384 the division
				// rounds to nearest.
				sum = 8192;

				int row = y >> 8;
				// The low 8 bits are the fraction that picks the starting table entry; each tap
				// then steps by userDataInitialized rows or firstSession columns.
				int weightY = ((255 - (y & 255)) * userDataInitialized) >> 8;
				int totalWeight = 0;
				int column = x >> 8;
				int weightX = ((255 - (x & 255)) * firstSession) >> 8;
				int firstWeightX = weightX;

				// Counts the taps visited: kernelEnd 1024, firstSession 256 and weightX 128 give
				// (1024 - 128 + 255) / 256 = 4, which matches the steps 128, 384, 640 and 896.
				int columns = (kernelEnd - weightX + firstSession - 1) / firstSession;
				int rows = (kernelEnd - weightY + userDataInitialized - 1) / userDataInitialized;

				// The window ends at source row currentCancel - row - 1, and reading it with rows
				// - 1 - sampleRow walks it bottom-up like the other samplers.
				QuoteDockingPane(column, currentCancel - row - rows, columns, rows, sampleBuffer);

				int sampleRow = 0;
				while (true)
				{
					int rowWeight = weights[weightY];
					weightX = firstWeightX;
					int sampleColumn = 0;
					while (true)
					{
						value = 255 * sampleBuffer[(rows - 1 - sampleRow) * columns + sampleColumn];

						// Both entries carry 14 fractional bits; adding 8192 and shifting by
						// previousName rounds the product back to that scale.
						int weight = ((rowWeight * weights[weightX] + 8192) >> previousName);
						sum += value * weight;
						totalWeight += weight;

						weightX += firstSession;

						if (weightX >= kernelEnd)
							break;

						sampleColumn++;
					}

					weightY += userDataInitialized;

					if (weightY >= kernelEnd)
						break;

					sampleRow++;
				}

				sum /= totalWeight;

				if (sum < 0)
					sum = 0;
				else if (sum > 255)
					sum = 255;
				// -16777216 puts 255 in the alpha byte; sum fills all three colour bytes.
				output[offset] = -16777216 + (sum << 16) + (sum << 8) + sum;
				offset++;

				valuesHandle = ComponentLoader.SortProject(valuesHandle);
				count--;
			} while (count > 0);
		}
	}

	/// <summary>
	/// Palette sampler: each tap's RemoveIcon index selects four bytes of urlList. Here RemoveIcon
	/// returns 0.
	/// </summary>
	internal class QueueProvider : ContextDictionary
	{
		protected byte[] parentManager;
		protected int sessionCache, currentCancel;
		protected byte[] urlList;
		protected int previousName = 14;

		internal QueueProvider(MivaFen.Content.PdfVisualImage image, ComponentLoader transform, PackageEditor filter, byte[] palette, byte alpha)
			: base(image, transform, filter, alpha)
		{
			parentFont = 1;
			urlList = palette;

			sessionCache = image.Width;
			currentCancel = image.Height;

			// All pixels are read from the first strip.
			parentManager = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal virtual int RemoveIcon(int x, int y)
		{
			return 0;
		}

		internal virtual void QuoteDockingPane(int startX, int startY, int width, int height, byte[] samples)
		{
		}

		/// <summary>
		/// Same fixed-point kernel walk as BitmapCollection, but each tap fetches a palette index
		/// through RemoveIcon and four channels are summed.
		/// </summary>
		internal override void RegisterEmulator(int[] output, int offset, int x, int y, int count)
		{
			valuesHandle.SearchBookmark(x + captionHeader, y + parentUrl, count);

			int[] sums = new int[4];
			int paletteIndex = 0;

			PackageEditor kernel = namesPosition;
			uint taps = kernel.CleanDisk;
			int kernelEnd, offsetX, offsetY;
			kernelEnd = (int)taps << 8;
			offsetX = ((int)taps * rootReason) >> 1;
			offsetY = ((int)taps * pathCollection) >> 1;
			short[] weights = kernel.CloseDatabase;

			do
			{
				valuesHandle.ProcessSelection(ref x, ref y);
				x += parentLine - offsetX;
				y += variableDisposed - offsetY;

				sums[0] = sums[1] = sums[2] = sums[3] = 8192;

				int row = y >> 8;
				int weightY = ((255 - (y & 255)) * userDataInitialized) >> 8;
				int totalWeight = 0;
				int column = x >> 8;
				int weightX = ((255 - (x & 255)) * firstSession) >> 8;
				int firstWeightX = weightX;

				// The row argument currentCancel - row - 1 flips y.
				paletteIndex = RemoveIcon(column, (currentCancel - row - 1));
				int sampleX = column;
				int sampleY = row;

				while (true)
				{
					int rowWeight = weights[weightY];

					weightX = firstWeightX;
					while (true)
					{
						int weight = ((rowWeight * weights[weightX] + 8192) >> previousName);

						sums[0] += urlList[paletteIndex << 2] * weight;
						sums[1] += urlList[(paletteIndex << 2) + 1] * weight;
						sums[2] += urlList[(paletteIndex << 2) + 2] * weight;
						sums[3] += urlList[(paletteIndex << 2) + 3] * weight;

						totalWeight += weight;
						weightX += firstSession;

						if (weightX >= kernelEnd)
							break;

						sampleX++;
						paletteIndex = RemoveIcon(sampleX, (currentCancel - sampleY - 1));
					}

					weightY += userDataInitialized;

					if (weightY >= kernelEnd)
						break;

					// Each new kernel row restarts at the first column and fetches that row's
					// first index.
					sampleX = column;
					sampleY++;
					paletteIndex = RemoveIcon(sampleX, (currentCancel - sampleY - 1));
				}

				sums[0] /= totalWeight;
				sums[1] /= totalWeight;
				sums[2] /= totalWeight;
				sums[3] /= totalWeight;

				// Negative weights can push sums outside 0..255, so each channel is clamped; alpha
				// is clamped before it is scaled.
				if (sums[0] < 0)
					sums[0] = 0;

				if (sums[1] < 0)
					sums[1] = 0;

				if (sums[2] < 0)
					sums[2] = 0;

				if (sums[3] < 0)
					sums[3] = 0;
				else if (sums[3] > 255)
					sums[3] = 255;
				// An alpha of 128 with pathPosition 255 gives (32640 + 255) >> 8 = 128.
				sums[3] = ((sums[3] * pathPosition) + 255) >> 8;

				if (sums[0] > 255)
					sums[0] = 255;

				if (sums[1] > 255)
					sums[1] = 255;

				if (sums[2] > 255)
					sums[2] = 255;

				// The fourth palette byte goes to bits 24–31 and the first to bits 16–23.
				output[offset] = (sums[3] << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
				offset++;

				valuesHandle = ComponentLoader.SortProject(valuesHandle);
				count--;
			} while (count > 0);
		}
	}

	/// <summary>
	/// Sampler for 3 bytes per pixel: the kernel grid is summed per channel, and alpha comes from
	/// pathPosition alone.
	/// </summary>
	internal class PackageType : ContextDictionary
	{
		protected byte[] parentManager;
		protected int sessionCache, currentCancel;
		protected int previousName = 14;

		internal PackageType(MivaFen.Content.PdfVisualImage image, ComponentLoader transform, PackageEditor filter, byte alpha)
			: base(image, transform, filter, alpha)
		{
			parentFont = 3;

			sessionCache = image.Width;
			currentCancel = image.Height;

			parentManager = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void RegisterEmulator(int[] output, int offset, int x, int y, int count)
		{
			valuesHandle.SearchBookmark(x + captionHeader, y + parentUrl, count);

			int[] sums = new int[3];
			int pixelOffset = 0;

			PackageEditor kernel = namesPosition;
			uint taps = kernel.CleanDisk;
			int kernelEnd, offsetX, offsetY;
			kernelEnd = (int)taps << 8;
			offsetX = ((int)taps * rootReason) >> 1;
			offsetY = ((int)taps * pathCollection) >> 1;
			short[] weights = kernel.CloseDatabase;

			do
			{
				valuesHandle.ProcessSelection(ref x, ref y);
				x += parentLine - offsetX;
				y += variableDisposed - offsetY;

				sums[0] = sums[1] = sums[2] = 8192;

				int row = y >> 8;
				int weightY = ((255 - (y & 255)) * userDataInitialized) >> 8;
				int totalWeight = 0;
				int column = x >> 8;
				int weightX = ((255 - (x & 255)) * firstSession) >> 8;
				int firstWeightX = weightX;
				int sampleX = column;
				int sampleY = row;
				int clampedX = sampleX;
				int clampedY = sampleY;

				while (true)
				{
					// Clamping rows here and columns below makes taps outside the image repeat the
					// border pixels.
					clampedY = sampleY;
					if (clampedY < 0)
						clampedY = 0;
					else if (clampedY >= currentCancel)
						clampedY = currentCancel - 1;

					int rowWeight = weights[weightY];

					weightX = firstWeightX;
					while (true)
					{
						clampedX = sampleX;
						if (clampedX < 0)
							clampedX = 0;
						else if (clampedX >= sessionCache)
							clampedX = sessionCache - 1;

						// Rows are stored bottom-up with parentFont bytes per pixel and no row
						// padding.
						pixelOffset = ((currentCancel - clampedY - 1) * sessionCache + clampedX) * parentFont;

						int weight = ((rowWeight * weights[weightX] + 8192) >> previousName);

						sums[0] += parentManager[pixelOffset] * weight;
						sums[1] += parentManager[pixelOffset + 1] * weight;
						sums[2] += parentManager[pixelOffset + 2] * weight;

						totalWeight += weight;
						weightX += firstSession;

						if (weightX >= kernelEnd)
							break;

						sampleX++;
					}

					weightY += userDataInitialized;

					if (weightY >= kernelEnd)
						break;

					sampleX = column;
					sampleY++;
				}

				sums[0] /= totalWeight;
				sums[1] /= totalWeight;
				sums[2] /= totalWeight;

				if (sums[0] < 0)
					sums[0] = 0;

				if (sums[1] < 0)
					sums[1] = 0;

				if (sums[2] < 0)
					sums[2] = 0;

				if (sums[0] > 255)
					sums[0] = 255;

				if (sums[1] > 255)
					sums[1] = 255;

				if (sums[2] > 255)
					sums[2] = 255;

				// pathPosition 255 gives (65025 + 255) >> 8 = 255.
				output[offset] = (((255 * pathPosition + 255) >> 8) << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
				offset++;

				valuesHandle = ComponentLoader.SortProject(valuesHandle);
				count--;
			} while (count > 0);
		}
	}

	/// <summary>
	/// Uses the image's own palette; each pixel is one index byte at y * Width + x in the first
	/// strip.
	/// </summary>
	internal class ServerQueue : MenuItemInfo
	{
		internal ServerQueue(MivaFen.Content.PdfVisualImage image, ComponentLoader transform, byte alpha)
			: base(image, transform, image.Palette, alpha)
		{
			parentFont = 1;
		}

		internal override int RemoveIcon(int x, int y)
		{
			return (fontMap.ImageStream as PdfImageStream).Strips[0][y * fontMap.Width + x];
		}
	}

	/// <summary>
	/// Bilinear palette sampler: four neighbouring indices come from RemoveIcon, which returns 0
	/// here, and their four palette bytes are blended.
	/// </summary>
	internal class MenuItemInfo : BuilderEventArgs
	{
		byte[] palette;

		internal MenuItemInfo(MivaFen.Content.PdfVisualImage image, ComponentLoader transform, byte[] palette, byte alpha)
			: base(image, transform, alpha)
		{
			parentFont = 1;
			this.palette = palette;
		}

		internal virtual int RemoveIcon(int x, int y)
		{
			return 0;
		}

		internal override void RegisterEmulator(int[] output, int offset, int startX, int startY, int count)
		{
			valuesHandle.SearchBookmark(startX + captionHeader, startY + parentUrl, count);
			int imageWidth = fontMap.Width;
			int imageHeight = fontMap.Height;

			int[] sums = new int[4];
			int paletteIndex;

			do
			{
				int x = 0, y = 0;

				valuesHandle.ProcessSelection(ref x, ref y);
				// Unlike the kernel samplers, parentLine and variableDisposed are subtracted here.
				x -= parentLine;
				y -= variableDisposed;

				// The high bits give the integer pixel and the low 8 bits, kept below, the
				// fraction.
				int xAsInt = x >> 8;
				int yAsInt = y >> 8;

				// 32768 is half of 65536, for rounding at the final >> 16.
				sums[0] = sums[1] = sums[2] = sums[3] = 32768;

				x &= 255;
				y &= 255;

				int sampleX, sampleY, weight;

				// Each neighbour is clamped into the image, so edges repeat the border pixel.
				sampleX = xAsInt;
				if (sampleX < 0)
					sampleX = 0;
				if (sampleX >= imageWidth)
					sampleX = imageWidth - 1;
				sampleY = yAsInt;
				if (sampleY < 0)
					sampleY = 0;
				if (sampleY >= imageHeight)
					sampleY = imageHeight - 1;

				paletteIndex = RemoveIcon(sampleX, fontMap.Height - sampleY - 1);

				// The four weights sum to rootData squared, which is the 65536 the final >> 16
				// divides by when rootData is 256. With rootData 256, fractions x 64 and y 0 give
				// weights 49152, 16384, 0 and 0.
				weight = (rootData - x) * (rootData - y);

				sums[0] += weight * palette[4 * paletteIndex];
				sums[1] += weight * palette[4 * paletteIndex + 1];
				sums[2] += weight * palette[4 * paletteIndex + 2];
				sums[3] += weight * palette[4 * paletteIndex + 3];

				sampleX = xAsInt + 1;
				if (sampleX < 0)
					sampleX = 0;
				if (sampleX >= imageWidth)
					sampleX = imageWidth - 1;
				paletteIndex = RemoveIcon(sampleX, fontMap.Height - sampleY - 1);

				weight = x * (rootData - y);

				sums[0] += weight * palette[4 * paletteIndex];
				sums[1] += weight * palette[4 * paletteIndex + 1];
				sums[2] += weight * palette[4 * paletteIndex + 2];
				sums[3] += weight * palette[4 * paletteIndex + 3];

				sampleX = xAsInt;
				if (sampleX < 0)
					sampleX = 0;
				if (sampleX >= imageWidth)
					sampleX = imageWidth - 1;
				sampleY = yAsInt + 1;
				if (sampleY < 0)
					sampleY = 0;
				if (sampleY >= imageHeight)
					sampleY = imageHeight - 1;
				paletteIndex = RemoveIcon(sampleX, fontMap.Height - sampleY - 1);

				weight = (rootData - x) * y;

				sums[0] += weight * palette[4 * paletteIndex];
				sums[1] += weight * palette[4 * paletteIndex + 1];
				sums[2] += weight * palette[4 * paletteIndex + 2];
				sums[3] += weight * palette[4 * paletteIndex + 3];

				sampleX = xAsInt + 1;
				if (sampleX < 0)
					sampleX = 0;
				if (sampleX >= imageWidth)
					sampleX = imageWidth - 1;
				paletteIndex = RemoveIcon(sampleX, fontMap.Height - sampleY - 1);

				weight = x * y;

				sums[0] += weight * palette[4 * paletteIndex];
				sums[1] += weight * palette[4 * paletteIndex + 1];
				sums[2] += weight * palette[4 * paletteIndex + 2];
				sums[3] += weight * palette[4 * paletteIndex + 3];

				// Alpha is the blended fourth byte times pathPosition, plus 255, shifted right by
				// 8.
				output[offset] = (((sums[3] >> 16) * pathPosition + 255) >> 8 << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16);
				offset++;

				valuesHandle = ComponentLoader.SortProject(valuesHandle);
				count--;
			} while (count > 0);
		}
	}

	/// <summary>
	/// Bilinear sampler for 4 bytes per pixel. An optional background sampler is run over the same
	/// span first, and its lowest byte then replaces each output alpha.
	/// </summary>
	internal class CommandContext : BuilderEventArgs
	{
		BuilderEventArgs backgroundSampler;

		internal CommandContext(MivaFen.Content.PdfVisualImage image, ComponentLoader transform, byte alpha, BuilderEventArgs background)
			: base(image, transform, alpha)
		{
			parentFont = 4;
			backgroundSampler = background;
		}

		internal override void RegisterEmulator(int[] output, int offset, int startX, int startY, int count)
		{
			valuesHandle.SearchBookmark(startX + captionHeader, startY + parentUrl, count);
			byte[] pixels = (fontMap.ImageStream as PdfImageStream).Strips[0];
			int imageWidth = fontMap.Width;
			int imageHeight = fontMap.Height;

			int[] sums = new int[4];

			// bgColors is sized by the original count, which the loop consumes; originalIndex
			// keeps the start offset.
			int[] bgColors = new int[count];
			int pixelOffset, originalIndex;

			originalIndex = offset;

			if (backgroundSampler != null)
				backgroundSampler.RegisterEmulator(bgColors, 0, startX, startY, count);

			do
			{
				int x = 0, y = 0;

				valuesHandle.ProcessSelection(ref x, ref y);
				x -= parentLine;
				y -= variableDisposed;

				int xAsInt = x >> 8;
				int yAsInt = y >> 8;

				sums[0] = sums[1] = sums[2] = sums[3] = 32768;

				x &= 255;
				y &= 255;

				int sampleX, sampleY, weight;
				sampleX = xAsInt;
				if (sampleX < 0)
					sampleX = 0;
				if (sampleX >= imageWidth)
					sampleX = imageWidth - 1;
				sampleY = yAsInt;
				if (sampleY < 0)
					sampleY = 0;
				if (sampleY >= imageHeight)
					sampleY = imageHeight - 1;
				pixelOffset = (((fontMap.Height - sampleY - 1) * imageWidth + sampleX) * parentFont);

				weight = (rootData - x) * (rootData - y);
				// A pixel whose fourth byte is 0 adds white to the colour sums and nothing to
				// alpha, so its colour bytes are ignored.
				if (pixels[pixelOffset + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * pixels[pixelOffset++];
					sums[1] += weight * pixels[pixelOffset++];
					sums[2] += weight * pixels[pixelOffset++];
					sums[3] += weight * pixels[pixelOffset];
				}

				sampleX = xAsInt + 1;
				if (sampleX < 0)
					sampleX = 0;
				if (sampleX >= imageWidth)
					sampleX = imageWidth - 1;
				pixelOffset = (((fontMap.Height - sampleY - 1) * imageWidth + sampleX) * parentFont);

				weight = x * (rootData - y);
				if (pixels[pixelOffset + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * pixels[pixelOffset++];
					sums[1] += weight * pixels[pixelOffset++];
					sums[2] += weight * pixels[pixelOffset++];
					sums[3] += weight * pixels[pixelOffset];
				}

				sampleX = xAsInt;
				if (sampleX < 0)
					sampleX = 0;
				if (sampleX >= imageWidth)
					sampleX = imageWidth - 1;
				sampleY = yAsInt + 1;
				if (sampleY < 0)
					sampleY = 0;
				if (sampleY >= imageHeight)
					sampleY = imageHeight - 1;
				pixelOffset = (((fontMap.Height - sampleY - 1) * imageWidth + sampleX) * parentFont);

				weight = (rootData - x) * y;
				if (pixels[pixelOffset + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * pixels[pixelOffset++];
					sums[1] += weight * pixels[pixelOffset++];
					sums[2] += weight * pixels[pixelOffset++];
					sums[3] += weight * pixels[pixelOffset];
				}

				sampleX = xAsInt + 1;
				if (sampleX < 0)
					sampleX = 0;
				if (sampleX >= imageWidth)
					sampleX = imageWidth - 1;
				pixelOffset = (((fontMap.Height - sampleY - 1) * imageWidth + sampleX) * parentFont);

				weight = x * y;
				if (pixels[pixelOffset + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * pixels[pixelOffset++];
					sums[1] += weight * pixels[pixelOffset++];
					sums[2] += weight * pixels[pixelOffset++];
					sums[3] += weight * pixels[pixelOffset];
				}

				// Alpha here is divided by 255: 255 with pathPosition 255 stays 255.
				output[offset] = (((sums[3] >> 16) * pathPosition / 255) << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16);
				offset++;

				valuesHandle = ComponentLoader.SortProject(valuesHandle);
				count--;
			} while (count > 0);

			if (backgroundSampler != null)
			{
				for (int i = 0; i < bgColors.Length; i++)
				{
					int pixelIndex = originalIndex + i;

					// Keeps the low 24 colour bits and takes alpha from the background's lowest
					// byte scaled by pathPosition: 128 with 255 gives (32640 + 255) >> 8 = 128.
					output[pixelIndex] = (output[pixelIndex] & 16777215) + (((((bgColors[i] & 255) * pathPosition) + 255) >> 8) << 24);
				}
			}
		}
	}
}
