/*
 * Turns PDF image samples into packed ARGB int spans and holds a few small geometry helpers. Each
 * sampler class derives from ReferenceDesigner and overrides NavigateXmlFile. It first primes the
 * shared activeCancel mapper with the span start and length. Then, for each output pixel, it reads
 * a fixed-point source coordinate with SortDevice, clamps it to the image, flips the row, fetches
 * the sample, and steps the mapper on with ListNetwork. Some samplers take the nearest pixel,
 * others blend four neighbours bilinearly, and the palette samplers get their indices through the
 * overridable ViewActivator. The other classes keep point lists and reusable node chains, dropping
 * points that coincide by distance.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Bilinear palette sampler. It blends four palette colours per output pixel. The indices come
	/// from ViewActivator, which returns 0 here, so every sample reads palette entry 0 unless a
	/// subclass supplies real indices.
	/// </summary>
	class ConnectionList : ReferenceDesigner
	{
		/// <summary>
		/// Flat palette table with four bytes per entry in R, G, B, A order. An entry is used only
		/// when all four of its bytes lie inside the array.
		/// </summary>
		private byte[] palette;

		internal ConnectionList(PdfVisualImage image, DialogEventArgs mapper, byte[] palette, byte alpha)
			: base(image, mapper, alpha)
		{
			// lastReason serves as the number of bytes per source pixel in the position
			// arithmetic: 1 for palette indices, 3 for RGB and 4 for RGBA.
			lastReason = 1;
			this.palette = palette;
		}

		/// <summary>
		/// Adds the weighted R, G, B and A of one palette entry into the four running sums. If an
		/// entry's bytes would fall outside the palette, it adds nothing, so that neighbour's
		/// weight is lost and the blended pixel comes out darker and more transparent.
		/// </summary>
		private void AddPaletteSample(int[] sum, int weight, int index)
		{
			int entry = 4 * index;
			if (entry < 0 || entry + 3 >= palette.Length)
			{
				return;
			}
			sum[0] += weight * palette[entry];
			sum[1] += weight * palette[entry + 1];
			sum[2] += weight * palette[entry + 2];
			sum[3] += weight * palette[entry + 3];
		}

		internal virtual int ViewActivator(int x, int y)
		{
			return 0;
		}

		internal override void NavigateXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			// Primes the mapper for a span of count pixels at the shifted device position. Each
			// loop pass then reads one source coordinate and steps the mapper on.
			activeCancel.ReduceDeployment(x + uriList, y + categoryInitialized, count);

			int width = cancelDisposed.Width;
			int height = cancelDisposed.Height;
			int[] sum = new int[4];
			do
			{
				int index;
				int sourceX = 0;
				int sourceY = 0;
				activeCancel.SortDevice(ref sourceX, ref sourceY);
				sourceX -= pathID;
				sourceY -= messageCollection;
				// Coordinates are fixed point with 8 fraction bits. For sourceX 704 (0x2C0), left
				// is 2 and the fraction kept below is 192. Negative values shift toward minus
				// infinity, so -64 gives left -1.
				int left = sourceX >> 8;
				int top = sourceY >> 8;
				// Every sum starts at 32768, half of 65536. The final >> 16 therefore rounds to
				// nearest when the four weights add to 65536, which is the case when
				// reasonAvailable is 256.
				sum[0] = (sum[1] = (sum[2] = (sum[3] = 32768)));
				sourceX &= 255;
				sourceY &= 255;
				// A neighbour past an edge is clamped to the border pixel, so samples near an edge
				// repeat the outermost row or column.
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
				// Rows are flipped with Height - row - 1, so source row 0 is read from the last
				// stored row.
				index = ViewActivator(column, cancelDisposed.Height - row - 1);
				// Top-left weight. With reasonAvailable 256 and fractions 64 and 128, it is 192 *
				// 128 = 24576. The four weights always add up to reasonAvailable squared.
				int weight = (reasonAvailable - sourceX) * (reasonAvailable - sourceY);
				AddPaletteSample(sum, weight, index);
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				index = ViewActivator(column, cancelDisposed.Height - row - 1);
				weight = sourceX * (reasonAvailable - sourceY);
				AddPaletteSample(sum, weight, index);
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
				index = ViewActivator(column, cancelDisposed.Height - row - 1);
				weight = (reasonAvailable - sourceX) * sourceY;
				AddPaletteSample(sum, weight, index);
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				index = ViewActivator(column, cancelDisposed.Height - row - 1);
				weight = sourceX * sourceY;
				AddPaletteSample(sum, weight, index);
				// Alpha is rounded as (255 + a * fontSet) >> 8. An opaque sample of 255 with
				// fontSet 255 gives (255 + 65025) >> 8 = 255.
				pixels[offset] = ((((255 + (sum[3] >> 16) * fontSet) >> 8) << 24) + ((sum[0] >> 16) << 16) + ((sum[1] >> 16) << 8) + (sum[2] >> 16));
				offset++;
				// ListNetwork returns the mapper state for the next pixel, and that state is
				// stored back into the field.
				activeCancel = DialogEventArgs.ListNetwork(activeCancel);
				// The body runs before the test, so one pixel is written even when count is 0.
				// Callers are expected to pass at least 1.
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Bilinear sampler for RGBA data, four bytes per pixel. An optional soft mask can replace the
	/// output alpha.
	/// </summary>
	class SolutionEventArgs : ReferenceDesigner
	{
		/// <summary>
		/// Optional second sampler. When it is set, its output replaces the alpha of every pixel
		/// written in the span.
		/// </summary>
		private ReferenceDesigner softMask;

		internal SolutionEventArgs(PdfVisualImage image, DialogEventArgs mapper, byte alpha, ReferenceDesigner softMask)
			: base(image, mapper, alpha)
		{
			lastReason = 4;
			this.softMask = softMask;
		}

		internal override void NavigateXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			activeCancel.ReduceDeployment(x + uriList, y + categoryInitialized, count);

			// The first strip is treated as the whole image, with bytes in R, G, B, A order.
			byte[] data = (cancelDisposed.ImageStream as PdfImageStream).Strips[0];
			int width = cancelDisposed.Width;
			int height = cancelDisposed.Height;
			// The size is checked in long arithmetic so that width * height * 4 cannot overflow.
			// An empty or short image yields a fully transparent span instead of an out-of-range
			// read.
			if (width <= 0 || height <= 0 || data.Length < (long)width * height * lastReason)
			{
				Array.Clear(pixels, offset, count);
				return;
			}
			int[] sum = new int[4];
			// The mask is rendered into its own buffer with the same x, y and count, so entry i
			// lines up with pixels[start + i].
			int[] maskPixels = new int[count];
			int position;
			// The loop advances offset, so the first output index is kept here for the mask pass.
			int start = offset;
			if (softMask != null)
			{
				softMask.NavigateXmlFile(maskPixels, 0, x, y, count);
			}
			do
			{
				int sourceX = 0;
				int sourceY = 0;
				activeCancel.SortDevice(ref sourceX, ref sourceY);
				sourceX -= pathID;
				sourceY -= messageCollection;
				int left = sourceX >> 8;
				int top = sourceY >> 8;
				sum[0] = (sum[1] = (sum[2] = (sum[3] = 32768)));
				sourceX &= 255;
				sourceY &= 255;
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
				position = ((cancelDisposed.Height - row - 1) * width + column) * lastReason;
				int weight = (reasonAvailable - sourceX) * (reasonAvailable - sourceY);
				// A neighbour with zero alpha adds white with no alpha instead of its stored
				// colour bytes, which keeps hidden colours out of the blend.
				if (data[position + 3] == 0)
				{
					sum[0] += weight * 255;
					sum[1] += weight * 255;
					sum[2] += weight * 255;
				}
				else
				{
					sum[0] += weight * data[position++];
					sum[1] += weight * data[position++];
					sum[2] += weight * data[position++];
					sum[3] += weight * data[position];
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
				position = ((cancelDisposed.Height - row - 1) * width + column) * lastReason;
				weight = sourceX * (reasonAvailable - sourceY);
				if (data[position + 3] == 0)
				{
					sum[0] += weight * 255;
					sum[1] += weight * 255;
					sum[2] += weight * 255;
				}
				else
				{
					sum[0] += weight * data[position++];
					sum[1] += weight * data[position++];
					sum[2] += weight * data[position++];
					sum[3] += weight * data[position];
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
				position = ((cancelDisposed.Height - row - 1) * width + column) * lastReason;
				weight = (reasonAvailable - sourceX) * sourceY;
				if (data[position + 3] == 0)
				{
					sum[0] += weight * 255;
					sum[1] += weight * 255;
					sum[2] += weight * 255;
				}
				else
				{
					sum[0] += weight * data[position++];
					sum[1] += weight * data[position++];
					sum[2] += weight * data[position++];
					sum[3] += weight * data[position];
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
				position = ((cancelDisposed.Height - row - 1) * width + column) * lastReason;
				weight = sourceX * sourceY;
				if (data[position + 3] == 0)
				{
					sum[0] += weight * 255;
					sum[1] += weight * 255;
					sum[2] += weight * 255;
				}
				else
				{
					sum[0] += weight * data[position++];
					sum[1] += weight * data[position++];
					sum[2] += weight * data[position++];
					sum[3] += weight * data[position];
				}
				// Alpha is scaled with / 255 here. 255 * 255 / 255 gives 255, and a blended alpha
				// of 128 gives 128.
				pixels[offset] = (((sum[3] >> 16) * fontSet / 255 << 24) + ((sum[0] >> 16) << 16) + ((sum[1] >> 16) << 8) + (sum[2] >> 16));
				offset++;
				activeCancel = DialogEventArgs.ListNetwork(activeCancel);
				count--;
			}
			while (count > 0);
			if (softMask != null)
			{
				for (int i = 0; i < maskPixels.Length; i++)
				{
					// Keeps the colour and replaces the alpha with the mask's low byte scaled by
					// fontSet. A mask byte of 128 with fontSet 255 gives (32640 + 255) >> 8 = 128.
					pixels[start + i] = ((pixels[start + i] & 0xFFFFFF) + ((((maskPixels[i] & 255) * fontSet + 255) >> 8) << 24));
				}
			}
		}
	}
	/// <summary>
	/// Bilinear sampler for RGB data, three bytes per pixel. Every pixel gets the same alpha.
	/// </summary>
	class GroupToken : ReferenceDesigner
	{
		internal GroupToken(PdfVisualImage image, DialogEventArgs mapper, byte alpha)
			: base(image, mapper, alpha)
		{
			lastReason = 3;
		}

		internal override void NavigateXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			activeCancel.ReduceDeployment(x + uriList, y + categoryInitialized, count);

			byte[] data = (cancelDisposed.ImageStream as PdfImageStream).Strips[0];
			int width = cancelDisposed.Width;
			int height = cancelDisposed.Height;
			if (width <= 0 || height <= 0 || data.Length < (long)width * height * lastReason)
			{
				Array.Clear(pixels, offset, count);
				return;
			}
			// Only three sums, because alpha is not sampled.
			int[] sum = new int[3];
			do
			{
				int sourceX = 0;
				int sourceY = 0;
				activeCancel.SortDevice(ref sourceX, ref sourceY);
				sourceX -= pathID;
				sourceY -= messageCollection;
				int left = sourceX >> 8;
				int top = sourceY >> 8;
				sum[0] = (sum[1] = (sum[2] = 32768));
				sourceX &= 255;
				sourceY &= 255;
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
				int position = ((cancelDisposed.Height - row - 1) * width + column) * lastReason;
				int weight = (reasonAvailable - sourceX) * (reasonAvailable - sourceY);
				sum[0] += weight * data[position++];
				sum[1] += weight * data[position++];
				sum[2] += weight * data[position];
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				position = ((cancelDisposed.Height - row - 1) * width + column) * lastReason;
				weight = sourceX * (reasonAvailable - sourceY);
				sum[0] += weight * data[position++];
				sum[1] += weight * data[position++];
				sum[2] += weight * data[position];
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
				position = ((cancelDisposed.Height - row - 1) * width + column) * lastReason;
				weight = (reasonAvailable - sourceX) * sourceY;
				sum[0] += weight * data[position++];
				sum[1] += weight * data[position++];
				sum[2] += weight * data[position];
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				position = ((cancelDisposed.Height - row - 1) * width + column) * lastReason;
				weight = sourceX * sourceY;
				sum[0] += weight * data[position++];
				sum[1] += weight * data[position++];
				sum[2] += weight * data[position];
				// Alpha is always the constant fontSet.
				pixels[offset] = ((fontSet << 24) + ((sum[0] >> 16) << 16) + ((sum[1] >> 16) << 8) + (sum[2] >> 16));
				offset++;
				activeCancel = DialogEventArgs.ListNetwork(activeCancel);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Indexed image whose indices are packed at 1, 2, 4 or 8 bits. It is drawn through
	/// BuilderList's nearest-neighbour path.
	/// </summary>
	class ActivatorSite : BuilderList
	{
		/// <summary>
		/// Low-bit mask that isolates one index after shifting.
		/// </summary>
		private int mask;

		private int pixelsPerByte;

		/// <summary>
		/// Row length in bytes. Each row is padded to a whole byte.
		/// </summary>
		private int bytesPerRow;

		private int bitsPerComponent;

		internal ActivatorSite(PdfVisualImage image, DialogEventArgs mapper, byte[] palette, byte alpha)
			: base(image, mapper, palette, alpha)
		{
			lastReason = 1;
			bitsPerComponent = image.BitsPerComponent;
			pixelsPerByte = 8 / bitsPerComponent;
			switch (bitsPerComponent)
			{
				case 1:
					mask = 1;
					// A row rounds up to whole bytes: a width of 10 at one bit needs (10 + 7) / 8
					// = 2 bytes.
					bytesPerRow = (image.Width + 7) / 8;
					break;
				case 2:
					mask = 3;
					bytesPerRow = (image.Width + 3) / 4;
					break;
				case 4:
					mask = 15;
					bytesPerRow = (image.Width + 1) / 2;
					break;
				// At 8 bits a row takes one byte per pixel and pixelsPerByte is 1. Above 8 bits,
				// pixelsPerByte is 0, and the division in the lookup would fail.
				default:
					mask = 255;
					bytesPerRow = image.Width;
					break;
			}
		}

		/// <summary>
		/// Reads the index at (x, y), with the leftmost pixel in the highest bits. At 2 bits and x
		/// = 5, it takes byte 1 of the row, slot 1, shift (4 - 1 - 1) * 2 = 4, and returns (b
		/// &gt;&gt; 4) &amp; 3. A byte outside the strip yields index 0.
		/// </summary>
		internal override int ViewActivator(int x, int y)
		{
			int index = y * bytesPerRow + x / pixelsPerByte;
			int slot = x % pixelsPerByte;
			int shift = (pixelsPerByte - 1 - slot) * bitsPerComponent;
			byte[] strip = (cancelDisposed.ImageStream as PdfImageStream).Strips[0];
			if (index < 0 || index >= strip.Length)
			{
				return 0;
			}
			return strip[index] >> shift & mask;
		}
	}
	/// <summary>
	/// Indexed image with one byte per index, using the image's own palette.
	/// </summary>
	class NetworkManager : BuilderList
	{
		internal NetworkManager(PdfVisualImage image, DialogEventArgs mapper, byte alpha)
			: base(image, mapper, image.Palette, alpha)
		{
			lastReason = 1;
		}

		internal override int ViewActivator(int x, int y)
		{
			byte[] strip = (cancelDisposed.ImageStream as PdfImageStream).Strips[0];
			// The row stride is the image width. A read out of range returns index 0, which still
			// draws palette entry 0.
			int index = y * cancelDisposed.Width + x;
			if (index < 0 || index >= strip.Length)
			{
				return 0;
			}
			return strip[index];
		}
	}
	/// <summary>
	/// Nearest-neighbour palette sampler. Subclasses override ViewActivator to read real indices.
	/// </summary>
	class BuilderList : ReferenceDesigner
	{
		private byte[] palette;

		internal BuilderList(PdfVisualImage image, DialogEventArgs mapper, byte[] palette, byte alpha)
			: base(image, mapper, alpha)
		{
			lastReason = 1;
			this.palette = palette;
		}

		/// <summary>
		/// The default lookup yields index 0 for every pixel. ActivatorSite and NetworkManager
		/// replace it with reads from the image data.
		/// </summary>
		internal virtual int ViewActivator(int x, int y)
		{
			return 0;
		}

		internal override void NavigateXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			activeCancel.ReduceDeployment(x + uriList, y + categoryInitialized, count);

			int width = cancelDisposed.Width;
			int height = cancelDisposed.Height;
			do
			{
				int index;
				int sourceX = 0;
				int sourceY = 0;
				activeCancel.SortDevice(ref sourceX, ref sourceY);
				// Nearest neighbour: the 8 fraction bits are dropped, and no pathID or
				// messageCollection offset is subtracted, unlike the bilinear samplers.
				int column = sourceX >> 8;
				int row = sourceY >> 8;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				index = ViewActivator(column, cancelDisposed.Height - row - 1);
				int entry = 4 * index;
				if (entry >= 0 && entry + 3 < palette.Length)
				{
					// Palette entries are stored R, G, B, A and are packed into ARGB, the alpha
					// scaled by the constant opacity.
					pixels[offset] = ((palette[entry + 3] * fontSet / 255 << 24) + (palette[entry] << 16) + (palette[entry + 1] << 8) + palette[entry + 2]);
				}
				else
				{
					// An index with no complete palette entry becomes fully transparent black.
					pixels[offset] = 0;
				}
				offset++;
				activeCancel = DialogEventArgs.ListNetwork(activeCancel);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Nearest-neighbour sampler for RGBA data, four bytes per pixel.
	/// </summary>
	class DeploymentInfo : ReferenceDesigner
	{
		internal DeploymentInfo(PdfVisualImage image, DialogEventArgs mapper, byte alpha)
			: base(image, mapper, alpha)
		{
			lastReason = 4;
		}

		internal override void NavigateXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			activeCancel.ReduceDeployment(x + uriList, y + categoryInitialized, count);

			byte[] data = (cancelDisposed.ImageStream as PdfImageStream).Strips[0];
			int width = cancelDisposed.Width;
			int height = cancelDisposed.Height;
			// The same long-based size check as the bilinear RGBA sampler; too little data clears
			// the span.
			if (width <= 0 || height <= 0 || data.Length < (long)width * height * lastReason)
			{
				Array.Clear(pixels, offset, count);
				return;
			}
			do
			{
				int position;
				int sourceX = 0;
				int sourceY = 0;
				activeCancel.SortDevice(ref sourceX, ref sourceY);
				int column = sourceX >> 8;
				int row = sourceY >> 8;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				position = ((cancelDisposed.Height - row - 1) * width + column) * lastReason;
				// Source bytes are R, G, B, A, reordered into ARGB. The alpha is scaled by the
				// constant opacity using / 255, as in the bilinear RGBA path.
				pixels[offset] = ((data[position + 3] * fontSet / 255 << 24) + (data[position] << 16) + (data[position + 1] << 8) + data[position + 2]);
				offset++;
				activeCancel = DialogEventArgs.ListNetwork(activeCancel);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// Nearest-neighbour sampler for RGB data, three bytes per pixel, with a constant alpha.
	/// </summary>
	class QueueList : ReferenceDesigner
	{
		internal QueueList(PdfVisualImage image, DialogEventArgs mapper, byte alpha)
			: base(image, mapper, alpha)
		{
			lastReason = 3;
		}

		internal override void NavigateXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			activeCancel.ReduceDeployment(x + uriList, y + categoryInitialized, count);

			byte[] data = (cancelDisposed.ImageStream as PdfImageStream).Strips[0];
			int width = cancelDisposed.Width;
			int height = cancelDisposed.Height;
			if (width <= 0 || height <= 0 || data.Length < (long)width * height * lastReason)
			{
				Array.Clear(pixels, offset, count);
				return;
			}
			do
			{
				int position;
				int sourceX = 0;
				int sourceY = 0;
				activeCancel.SortDevice(ref sourceX, ref sourceY);
				int column = sourceX >> 8;
				int row = sourceY >> 8;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				position = ((cancelDisposed.Height - row - 1) * width + column) * lastReason;
				// Alpha is the constant fontSet, and the colour bytes are read in R, G, B order.
				pixels[offset] = ((fontSet << 24) + (data[position] << 16) + (data[position + 1] << 8) + data[position + 2]);
				offset++;
				activeCancel = DialogEventArgs.ListNetwork(activeCancel);
				count--;
			}
			while (count > 0);
		}
	}
	/// <summary>
	/// A 2D point that also stores its distance to another point.
	/// </summary>
	class ReferenceOptions
	{
		/// <summary>
		/// Threshold at or below which two points count as the same.
		/// </summary>
		internal const double MinDistance = 9.9999998245167E-15;
		internal double uriCache;

		internal double handlerInitialized;

		/// <summary>
		/// Distance to the point last passed to ReduceDeployment; it stays 0 until that call.
		/// </summary>
		internal double cancelPosition;

		internal ReferenceOptions(double x, double y)
		{
			uriCache = x;
			handlerInitialized = y;
			cancelPosition = 0.0;
		}

		/// <summary>
		/// Stores the Euclidean distance to other in cancelPosition and reports whether it exceeds
		/// MinDistance. From (0, 0) to (3, 4) it stores 5 and returns true. For identical points it
		/// stores 0 and returns false.
		/// </summary>
		internal bool ReduceDeployment(ReferenceOptions other)
		{
			double dx = other.uriCache - uriCache;
			double dy = other.handlerInitialized - handlerInitialized;
			cancelPosition = Math.Sqrt(dx * dx + dy * dy);
			return cancelPosition > MinDistance;
		}
	}
	/// <summary>
	/// Chain of QueueCollection nodes, linked through timerMap and reused across passes.
	/// </summary>
	class DeviceCollection
	{
		/// <summary>
		/// Sentinel node at (0, 0, 0). ViewStream never returns it.
		/// </summary>
		private QueueCollection head;

		private QueueCollection current;

		internal DeviceCollection()
		{
			ReduceActivity();
		}

		/// <summary>
		/// Moves to the node after current. If a node is already linked there from an earlier pass,
		/// it is overwritten with x, y and code; otherwise a new node is created and linked. Nodes
		/// beyond the returned one stay linked.
		/// </summary>
		internal QueueCollection ViewStream(double x, double y, int code)
		{
			QueueCollection node = current.timerMap;
			if (node == null)
			{
				node = new QueueCollection(x, y, code);
				current.timerMap = node;
			}
			else
			{
				node.uriCache = x;
				node.handlerInitialized = y;
				node.idCache = code;
			}
			current = current.timerMap;
			return node;
		}

		/// <summary>
		/// Rewinds to the sentinel, so the next ViewStream reuses the first node instead of
		/// allocating one.
		/// </summary>
		internal void RebuildSolution()
		{
			current = head;
		}

		/// <summary>
		/// Drops the whole chain by creating a fresh sentinel. The constructor calls this, so
		/// current is set before any ViewStream.
		/// </summary>
		internal void ReduceActivity()
		{
			current = (head = new QueueCollection(0.0, 0.0, 0));
		}
	}
	/// <summary>
	/// Point list for a path; points that coincide are dropped at the tail.
	/// </summary>
	class VectorService
	{
		internal List<ReferenceOptions> managerCache;

		internal VectorService()
		{
			managerCache = new List<ReferenceOptions>();
		}

		/// <summary>
		/// Before appending, drops the last point if it coincides with the one before it. The check
		/// also stores the last segment's length in the second-to-last point. For example, [A, B,
		/// B2] with B2 on B loses B2, and then the new point is added.
		/// </summary>
		internal void UnregisterClient(ReferenceOptions point)
		{
			int count = managerCache.Count;
			if (count > 1 && !managerCache[count - 2].ReduceDeployment(managerCache[count - 1]))
			{
				managerCache.RemoveAt(count - 1);
			}
			managerCache.Add(point);
		}

		/// <summary>
		/// Overwrites the last point, or adds the point when the list is empty.
		/// </summary>
		internal void ViewStream(ReferenceOptions point)
		{
			if (managerCache.Count > 0)
			{
				managerCache[managerCache.Count - 1] = point;
			}
			else
			{
				managerCache.Add(point);
			}
		}

		/// <summary>
		/// Collapses trailing points that coincide, keeping the newest object in the earlier slot,
		/// so [A, B, B2] becomes [A, B2]. When closed is true, it also removes trailing points that
		/// coincide with the first, stopping at one point. If the loop stops on a distinct point,
		/// that point holds its distance to the first.
		/// </summary>
		internal void RebuildSolution(bool closed)
		{
			int count = managerCache.Count;
			while (count > 1 && !managerCache[count - 2].ReduceDeployment(managerCache[count - 1]))
			{
				ReferenceOptions item = managerCache[count - 1];
				managerCache.RemoveAt(count - 1);
				count = managerCache.Count;
				managerCache[count - 1] = item;
			}
			if (closed)
			{
				while (count > 1)
				{
					if (managerCache[count - 1].ReduceDeployment(managerCache[0]))
					{
						break;
					}
					managerCache.RemoveAt(count - 1);
					count = managerCache.Count;
				}
			}
		}
	}
	/// <summary>
	/// Holds x and y as floats plus an int flag. Both constructors are private, so only code inside
	/// this class can create instances.
	/// </summary>
	class ConditionDictionary
	{
		internal float managerCache;

		internal float uriCache;

		internal int handlerInitialized;

		private ConditionDictionary()
		{
		}

		private ConditionDictionary(float x, float y, int flags = 0)
		{
			managerCache = x;
			uriCache = y;
			handlerInitialized = flags;
		}
	}
	class MenuInvoker
	{
		internal uint managerCache;

		internal ushort[] uriCache;

		internal ushort[] handlerInitialized;

		internal uint cancelPosition;

		/// <summary>
		/// Returns the entry of handlerInitialized at index when index is at most cancelPosition,
		/// and 0 otherwise. Because the bound is inclusive, the array needs cancelPosition + 1
		/// entries.
		/// </summary>
		internal ushort ReduceActivity(ushort index)
		{
			ushort value = 0;
			if (index <= cancelPosition)
			{
				value = handlerInitialized[(int)index];
			}
			return value;
		}
	}
}
