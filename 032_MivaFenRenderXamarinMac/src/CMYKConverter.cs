/*
 * Resamples PDF image data into rows of 32-bit ARGB pixels. Dialog turns a GroupManager kernel
 * into a symmetric fixed-point weight table, where 1.0 is 16384 and each source pixel of distance
 * spans 256 entries, and it can normalize that table. The ConnectionSerializer samplers step
 * through that table with 8.8 fixed-point positions to filter 1-bit, packed-index, RGB and RGBA
 * sources. FileStack and its subclasses instead interpolate bilinearly over a palette. Every
 * RemoveView asks the AssistantStream in lastAddress for a source position per output pixel,
 * accumulates the weighted channels and writes one int, then replaces lastAddress with
 * NavigateGroup's result. The filtered samplers read fields that CloseDialog derives, so
 * CloseDialog has to run before RemoveView.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Weight table for the filtered samplers: tapCount rows of 256 shorts, indexed tap * 256 +
	/// phase, in Q14 fixed point.
	/// </summary>
	class Dialog
	{
		internal const int activeOptions = 14;
		/// <summary>
		/// Fixed-point 1.0 for a weight, 16384 == 1 &lt;&lt; 14; this is why the samplers shift
		/// products of two weights right by 14.
		/// </summary>
		internal const int parentFilter = 16384;
		internal const int messageCount = 16383;

		internal const int cancelID = 8;

		/// <summary>
		/// Entries per source pixel of distance, so the table has the same 1/256 resolution as the
		/// samplers' 8.8 positions.
		/// </summary>
		internal const int versionPosition = 256;
		internal const int pathSet = 255;

		/// <summary>
		/// Kernel radius in source pixels, as last passed to PrintXmlFile.
		/// </summary>
		double support;
		uint tapCount;

		/// <summary>
		/// Offset of the first tap relative to the centre pixel, -(tapCount / 2 - 1); for tapCount
		/// 4 it is -1.
		/// </summary>
		int firstTap;

		/// <summary>
		/// Starts at 256 entries and is only reallocated when a larger table is needed, so it may
		/// be longer than tapCount * 256.
		/// </summary>
		short[] weights;
		internal Dialog ()
		{
			this.weights = new Int16 [Dialog.versionPosition];
		}
		internal uint RebuildSolution
		{
			get
			{
				return this.tapCount;
			}
		}
		internal short[] DisableComponent
		{
			get
			{
				return this.weights;
			}
		}
   
		/// <summary>
		/// Makes the weights for each of the 256 phases sum to exactly 16384, so that a filtered
		/// pixel keeps the brightness of a flat area. Afterwards it rebuilds the upper half of the
		/// table as a mirror of the lower half.
		/// </summary>
		internal void InsertXmlFile ()
		{
			uint pixelPosition, pixelIndex;
			int pixelDirection = 1;
        
			for (pixelPosition = 0; pixelPosition < Dialog.versionPosition; )
			{
				int summaryLength = 0;
            
				for (pixelIndex = 0; pixelIndex < this.tapCount; pixelIndex++)
				{
					// Sums one weight per tap at the same phase, which is the set of weights a
					// single output pixel uses.
					summaryLength += this.weights [pixelIndex * Dialog.versionPosition + pixelPosition];
				}
            
				if (summaryLength != Dialog.parentFilter)       // the weights of a column must add up to one
				{
					// For the triangle kernel with tapCount 2, phase 0 sums weights[0] = 64 and
					// weights[256] = 16384 to 16448. Scaling each by 16384/16448 and rounding
					// gives 64 and 16320, which is exactly 16384.
					double scale = (double) Dialog.parentFilter / summaryLength;

					summaryLength = 0;
					for (pixelIndex = 0; pixelIndex < this.tapCount; pixelIndex++)
						summaryLength += this.weights [pixelIndex * Dialog.versionPosition + pixelPosition] = (Int16) (this.weights [pixelIndex * Dialog.versionPosition + pixelPosition] * scale + 0.5);
				
					// After this subtraction summaryLength is the rounding residual: positive when
					// the rescaled weights overshoot and negative when they fall short.
					summaryLength -= Dialog.parentFilter;

					// The nudge goes against the residual: -1 when the sum is too large and +1
					// when it is too small.
					int direction = summaryLength > 0 ? -1 : 1;
				
					// A zero residual or an empty table needs no nudge, so the loop body is
					// skipped.
					int limit = (this.tapCount == 0 || summaryLength == 0) ? 0 : 1;
					for (pixelIndex = 0; pixelIndex < limit; pixelIndex++)
					{
						pixelDirection ^= 0x01;
						// With pixelIndex 0 both branches pick tapCount / 2, the tap at the centre
						// of the kernel, where a one-unit change matters least.
						uint index = (0 != pixelDirection) ? this.tapCount / 2 + pixelIndex / 2 : this.tapCount / 2 - pixelIndex / 2;

						if (this.weights[index * Dialog.versionPosition + pixelPosition] < Dialog.parentFilter)   // not too much weight
						{
							this.weights[index * Dialog.versionPosition + pixelPosition] += (Int16) direction;

							summaryLength += direction;
						}
					}
					// The phase is not advanced here, so the same phase is summed and corrected
					// again; the loop moves on only once the sum equals 16384.
					continue;
				}
				pixelPosition++;
			}

			// Centre of the table, tapCount * 128; with tapCount 2 it is 256.
			uint middle = this.tapCount << 7;

			// mirror the weights around the middle
			for (pixelPosition = 0; pixelPosition < middle; pixelPosition++)
			{
				// Entries middle + i and middle - i hold the same distance from the centre, so the
				// upper half becomes a copy of the lower half; index 0 is not reached by this
				// loop.
				this.weights [middle + pixelPosition] = this.weights [middle - pixelPosition];
			}

			uint limitCount = (this.tapCount << 8) - 1;

			// Entry 0 is written by neither loop. It takes the last entry, tapCount * 256 - 1,
			// which is the mirror of entry 1.
			this.weights [0] = this.weights [limitCount];
		}

		/// <summary>
		/// Sizes the table for a kernel radius: tapCount is twice the radius rounded up. For
		/// support 1.5 that gives tapCount 4 and 1024 entries; for support 2 it also gives 4.
		/// </summary>
		internal void PrintXmlFile (double filterSupport)
		{
			this.support = filterSupport;
			this.tapCount = (uint) Math.Ceiling(filterSupport) * 2;
			this.firstTap = -((int) (this.tapCount / 2) - 1);

			uint size = this.tapCount << 8;
			// The array only grows, so a smaller kernel reuses the earlier allocation.
			if (size > this.weights.Length)
				this.weights = new Int16 [size];
		}

		/// <summary>
		/// Samples the kernel once per 1/256 pixel from the centre outwards and writes each value
		/// to both sides of the middle, which yields a symmetric table. The table is normalized
		/// unless normalize is false.
		/// </summary>
		internal void ClearBookmark (GroupManager filter, bool normalize = true)
		{
			double flag = filter.UpdateSelection;
			this.PrintXmlFile (flag);
        
			uint pixelIndex, middle, limit;
			for (middle = this.tapCount << 7, pixelIndex = 0; pixelIndex < middle; pixelIndex++)
			{
				// Distance in source pixels; for the triangle kernel with tapCount 2, i = 128
				// gives x = 0.5, and 8192 is stored at both 384 and 128.
				double x = pixelIndex / (double) Dialog.versionPosition;
				double y = filter.ClearVector (x);

				this.weights [middle + pixelIndex] = (Int16) (this.weights [middle - pixelIndex] = (Int16) (y * Dialog.parentFilter));
			}

			// Entry 0 is not covered by the loop above, so it copies the last entry, as
			// InsertXmlFile does.
			limit = (this.tapCount << 8) - 1;
			this.weights [0] = this.weights [limit];

			if (normalize)
				this.InsertXmlFile ();
		}
	}
 
	// filters
	class GroupManager
	{
		/// <summary>
		/// Kernel radius in source pixels; UpdateSelection returns it and Dialog sizes its table
		/// from it.
		/// </summary>
		protected double activeOptions;

		public GroupManager ()
		{
		}

		internal double UpdateSelection 
		{
			get {return this.activeOptions;}
		}

		/// <summary>
		/// Kernel value at distance x from the centre; the base class returns x unchanged.
		/// </summary>
		internal virtual double ClearVector (double x)
		{
			return x;
		}
	}

	class ComponentEventArgs : GroupManager
	{
		internal ComponentEventArgs ()
		{
			this.activeOptions = 1.0;
		}
		/// <summary>
		/// Triangle kernel with radius 1: 1 at the centre, falling linearly to 0 at a distance of
		/// one pixel.
		/// </summary>
		internal override double ClearVector (double x)
		{
			return (1.0 - x);
		}
	}

	class IconConverter : GroupManager
	{
		internal IconConverter ()
		{
			this.activeOptions = 2;
		}

		/// <summary>
		/// Cubic B-spline with radius 2, built from truncated cubes. At x = 0 it gives (8 - 4) / 6
		/// = 2/3, about 10923 in Q14. At x = 1 it gives (27 - 32 + 6) / 6 = 1/6.
		/// </summary>
		internal override double ClearVector (double x)
		{
			return (1.0 / 6.0) * (this.Cube(x + 2) - 4 * this.Cube(x + 1) + 6 * this.Cube(x) - 4 * this.Cube(x - 1));
		}

		/// <summary>
		/// Truncated cube: zero for x &lt;= 0, so only the terms whose knot lies below the distance
		/// contribute.
		/// </summary>
		double Cube (double x)
		{
			return x <= 0 ? 0.0 : x * x * x;
		}
	}

	/// <summary>
	/// Filtered sampler for 1-bit images. It fetches the whole kernel footprint into buffer in one
	/// call, then weights each bit as black (0) or white (255) to produce an opaque gray pixel.
	/// </summary>
	class OptionsInvoker : FileDictionary
	{
		int mask;
		int pixelsPerByte;
		int stride;

		byte[] buffer;

		internal OptionsInvoker (MivaFen.Content.PdfVisualImage image, AssistantStream mapper, Dialog filter, byte[] palette, byte alpha) : base (image, mapper, filter, palette, alpha)
		{
			this.idDisposed = 1;
			this.pixelsPerByte = 8;
			this.mask = 1;

			// Bytes per row for one bit per pixel, rounded up; a width of 10 needs 2 bytes.
			this.stride = (this.variableHandle + 7) / 8;
			// Scratch block for SearchDatabase; columns * rows of the footprint must fit in 65536
			// bytes.
			this.buffer = new byte [65536];
		}
    
		internal override int OpenPane (int x, int y)
		{
			return 0;
		}
		/// <summary>
		/// Copies a rows-by-columns block of bits starting at (x, y) into buffer, one byte (0 or 1)
		/// per pixel. Rows outside the image repeat the nearest edge row, columns left of 0 repeat
		/// the leftmost pixel, and columns past the data repeat the last value read.
		/// </summary>
		internal override void SearchDatabase (int x, int y, int columns, int rows, byte[] buffer)
		{
			int pixelPosition, pixelIndex;
        
			byte pixel = 0;  
			int scanlinePosition, scanlineOffset;
			int bitPosition;

			for (int pixelDirection = 0; pixelDirection < rows; pixelDirection++)
			{
				int lineIndex;
           
				pixelIndex = y + pixelDirection;
           
				if (pixelIndex < 0)
					pixelIndex = 0;
				else if (pixelIndex >= this.currentNames)
					pixelIndex = this.currentNames - 1;

				scanlinePosition = (pixelIndex * this.stride);
           
				int startPosition = 0;
				pixelPosition = x + startPosition;
				if (pixelPosition < 0)
				{
					pixelPosition = 0;

					lineIndex = scanlinePosition;
					bitPosition = 7;
					// The most significant bit of the row's first byte holds pixel 0, so shifting
					// right by 7 yields its value.
					pixel = (byte) (this.idHandle[lineIndex] >> bitPosition);
					buffer[pixelDirection * columns + startPosition ] = pixel;

					startPosition++;

					for (; (x + startPosition) < 0; startPosition++)
					{
						buffer[pixelDirection * columns + startPosition] = pixel;
					}
				}
				int endPosition;
				for (endPosition = Math.Min (columns, this.variableHandle - x - startPosition); startPosition < endPosition; startPosition++)
				{
					pixelPosition = x + startPosition;

					// Pixels are packed from the most significant bit down: pixel 10 lies in byte
					// 1 at offset 2, which is bit 5.
					lineIndex = pixelIndex * this.stride + pixelPosition / this.pixelsPerByte;
					scanlineOffset = pixelPosition % this.pixelsPerByte;
					bitPosition = 7 - scanlineOffset;

					pixel = (byte) ((this.idHandle[lineIndex] >> bitPosition) & this.mask);
				
					buffer[pixelDirection * columns + startPosition] = pixel;
				}
           
				// The columns that are left repeat the last pixel value, which extends the right
				// edge.
				for (; startPosition < columns; startPosition++)
					buffer [pixelDirection * columns + startPosition] = pixel;
			}
		}

		/// <summary>
		/// Produces count opaque gray pixels by filtering the 1-bit source with the Dialog table.
		/// FindPane's x and y are treated as 8.8 fixed point: the high bits select the pixel and
		/// the low byte is the fraction.
		/// </summary>
		internal override void RemoveView (int[] pixels, int offset, int x, int y, int count)
		{
			this.lastAddress.BuildAspect(x + this.logInitialized, y + this.pathLength, count);

			int sum = 0;
			int gray = 0;

			uint scale = this.pathSet.RebuildSolution;
			int middle = (int) scale << 8;
			// Half of the kernel footprint in 8.8 source units. With tapCount 2 at scale 1 this is
			// 2 * 256 / 2 = 256, one source pixel each way.
			int startX = ((int) scale * this.namesInstance) >> 1;
			int startY = ((int) scale * this.pathInitialized) >> 1;

			short[] weights = this.pathSet.DisableComponent;

			do
			{
				this.lastAddress.FindPane (ref x, ref y);
				x += (this.colorHeader - startX);
				y += (this.nextTimer - startY);

				sum = Dialog.parentFilter >> 1;

				int pixelY = y >> 8;
				// Starting table index for the first row: the unused part of the pixel, 255 -
				// fraction, scaled by the table step.
				int nextY = ((0xff - (y & 0xff)) * this.activePropStore) >> 8;

				int totalLength = 0;

				int pixelX = x >> 8;
				int nextX = ((0xff - (x & 0xff)) * this.lastFilter) >> 8;

				int topX = nextX;

				// Number of taps whose table index stays below middle. With middle 512, nextX 151
				// and step 256, (512 - 151 + 255) / 256 = 2.
				int columns = (middle - nextX + this.lastFilter - 1) / this.lastFilter;
				int rows = (middle - nextY + this.activePropStore - 1) / this.activePropStore;
				// Rows are counted from the far edge, so the fetched block ends at row
				// currentNames - pixelY - 1, the row the palette samplers read for pixelY.
				this.SearchDatabase (pixelX, this.currentNames - pixelY - rows, columns, rows, this.buffer);

				int row = 0;
				do
				{
					int ky = weights [nextY];

					nextX = topX;
					int column = 0;
					do
					{
						gray = 255 * this.buffer [row * columns + column];
						// The product of two Q14 weights is Q28; adding half of 16384 rounds it,
						// and shifting by parentLine (14) brings it back to Q14.
						int currentLength = (ky * weights [nextX] + (Dialog.parentFilter >> 1)) >> this.parentLine;

						sum += gray * currentLength;
						totalLength += currentLength;

						// next pixel
						nextX += this.lastFilter;
						if (nextX >= middle)
							break;

						column++;
					}
					while (true);

					nextY += this.activePropStore;
					if (nextY >= middle)
						break;

					// next line
					row++;
				}
				while (true);

				// Dividing by the actual weight total instead of 16384 keeps the result correct
				// when taps are cut off or the table is not normalized.
				sum /= totalLength;
				if (sum < 0)
					sum = 0;
				else if (sum > 255)
					sum = 255;

				// Replicates the gray value into red, green and blue with alpha fixed at 255.
				pixels [offset] = unchecked ((int) 0xff000000) + (sum << 16) + (sum << 8) + sum;
				offset++;

				// The mapper is replaced for every pixel, so the next FindPane reads
				// NavigateGroup's result, not the instance used here.
				this.lastAddress = AssistantStream.NavigateGroup (this.lastAddress);
				count--;
			}
			while (count > 0);
		}
	}

	/// <summary>
	/// Filtered sampler for indexed images packed at 1, 2, 4 or 8 bits per pixel. The inherited
	/// RemoveView resolves each index through the palette.
	/// </summary>
	class ViewEventArgs : FileDictionary
	{
		int mask;
		int pixelsPerByte;
		int stride;
		int bitsPerComponent;

		internal ViewEventArgs (MivaFen.Content.PdfVisualImage image, AssistantStream mapper, Dialog filter, byte[] palette, byte alpha) : base (image, mapper, filter, palette, alpha)
		{
			this.idDisposed = 1;
			this.bitsPerComponent = image.BitsPerComponent;
			this.pixelsPerByte = 8 / this.bitsPerComponent;

			// Mask and row length depend on the depth; any depth other than 1, 2 or 4 is read as
			// one byte per pixel.
			switch (this.bitsPerComponent)
			{
				case 1:
					this.mask = 0x01;
					this.stride = (this.variableHandle + 7) / 8;
					break;
				case 2:
					this.mask = 0x03;
					this.stride = (this.variableHandle + 3) / 4;
					break;
				case 4:
					this.mask = 0x0f;
					this.stride = (this.variableHandle + 1) / 2;
					break;
				default:
					this.mask = 0xff;
					this.stride = this.variableHandle;
					break;
			}
		}
    
		/// <summary>
		/// Returns the palette index at (x, y) after clamping both to the image. At 2 bits and x =
		/// 5: byte y * stride + 1, remainder 1, shift (4 - 1 - 1) * 2 = 4, so the result is (byte
		/// &gt;&gt; 4) &amp; 3.
		/// </summary>
		internal override int OpenPane (int x, int y)
		{
			if (x < 0)
				x = 0;
			if (x >= this.variableHandle)
				x = this.variableHandle - 1;
			if (y < 0)
				y = 0;
			if (y >= this.currentNames)
				y = this.currentNames - 1;

			int position = y * this.stride + x / this.pixelsPerByte;
			int remainder = x % this.pixelsPerByte;
			int shift = (this.pixelsPerByte - 1 - remainder) * this.bitsPerComponent;

			return ((this.idHandle[position] >> shift) & this.mask);
		}
		/// <summary>
		/// Same block layout as the 1-bit version, but each column is clamped on its own, so every
		/// out-of-range pixel repeats the nearest edge pixel.
		/// </summary>
		internal override void SearchDatabase (int x, int y, int columns, int rows, byte[] buffer)
		{
			int pixelPosition, pixelIndex;

			for (int pixelDirection = 0; pixelDirection < rows; pixelDirection++)
			{
				pixelIndex = y + pixelDirection;

				if (pixelIndex < 0)
					pixelIndex = 0;
				if (pixelIndex >= this.currentNames)
					pixelIndex = this.currentNames - 1;

				for (int startPosition = 0; startPosition < columns; startPosition++)
				{
					pixelPosition = x + startPosition;

					if (pixelPosition < 0)
						pixelPosition = 0;
					if (pixelPosition >= this.variableHandle)
						pixelPosition = this.variableHandle - 1;

					int lineIndex = pixelIndex * this.stride + pixelPosition / this.pixelsPerByte;
					int scanlineOffset = pixelPosition % this.pixelsPerByte;
					int bitPosition = (this.pixelsPerByte - 1 - scanlineOffset) * this.bitsPerComponent;

					buffer[pixelDirection * columns + startPosition] = (byte) ((this.idHandle[lineIndex] >> bitPosition) & this.mask);
				}
			}
		}
	}

	/// <summary>
	/// Adds to DirectoryList the Dialog weight table and the per-axis footprint and step that the
	/// filtered samplers use in their RemoveView loops.
	/// </summary>
	class ConnectionSerializer : DirectoryList
	{
		protected Dialog pathSet;

		protected int namesInstance;
		protected int pathInitialized;

		protected int lastFilter;
		protected int activePropStore;

		/// <summary>
		/// Upper limit on the scale product and on each axis scale; it keeps the footprint, and
		/// with it the number of taps per pixel, bounded.
		/// </summary>
		double maxScale = 200.0;
		double xScaleFactor = 1.0;
		double yScaleFactor = 1.0;

		internal ConnectionSerializer (MivaFen.Content.PdfVisualImage image, AssistantStream mapper, Dialog filter, byte alpha) : base (image, mapper, alpha)
		{
			this.idDisposed = 1;
			this.pathSet = filter;
		}
    
		/// <summary>
		/// Derives the filter's footprint and step from the mapper's scale. Each axis scale is held
		/// at 1 or more, so the kernel is only widened and never narrower than one source pixel.
		/// </summary>
		internal override void CloseDialog()
		{
			double xLocal = this.lastAddress.OrderMenuItem.XScale;
			double yLocal = this.lastAddress.OrderMenuItem.YScale;

			if (xLocal * yLocal > this.maxScale)
			{
				xLocal = xLocal * this.maxScale / (xLocal * yLocal);
				yLocal = yLocal * this.maxScale / (xLocal * yLocal);
			}

			if (xLocal < 1.0)
				xLocal = 1;
			if (yLocal < 1.0)
				yLocal = 1;
			if (xLocal > this.maxScale)
				xLocal = this.maxScale;
			if (yLocal > this.maxScale)
				yLocal = this.maxScale;

			xLocal *= this.xScaleFactor;
			yLocal *= this.yScaleFactor;

			if (xLocal < 256.0 / 256.0)
				xLocal = 1.0;
			if (yLocal < 256.0 / 256.0)
				yLocal = 1.0;

			// The scale in 8.8 form widens the footprint, and its reciprocal is the table step per
			// source pixel. At scale 4: namesInstance 1024, lastFilter 64, so four times as many
			// taps each get a quarter of the table spacing.
			this.namesInstance = (int) ((xLocal * 256.0) + 0.5);
			this.lastFilter = (int) ((1 / xLocal * 256.0) + 0.5);
			this.pathInitialized = (int) ((yLocal * 256.0) + 0.5);
			this.activePropStore = (int) ((1 / yLocal * 256.0) + 0.5);
		}
	}

	/// <summary>
	/// Filtered sampler for palette images. Subclasses supply OpenPane to read an index; RemoveView
	/// weights the palette's four bytes for that index.
	/// </summary>
	class FileDictionary : ConnectionSerializer
	{
		protected byte[] idHandle;
		protected int variableHandle;
		protected int currentNames;

		protected byte[] uriCount;
		/// <summary>
		/// Right shift that turns a product of two Q14 weights back into Q14.
		/// </summary>
		protected int parentLine = 14;
		internal FileDictionary (MivaFen.Content.PdfVisualImage image, AssistantStream mapper, Dialog filter, byte[] palette, byte alpha) : base (image, mapper, filter, alpha)
		{
			this.idDisposed = 1;

			this.uriCount = palette;
			this.variableHandle = image.Width;
			this.currentNames = image.Height;
        
			// Only the first strip is read, so the whole image has to be in strip 0.
			this.idHandle = ((MivaFen.Core.PdfImageStream) image.ImageStream).Strips[0];
		}
    
		internal virtual int OpenPane (int x, int y)
		{
			return 0;
		}
		internal virtual void SearchDatabase (int x, int y, int columns, int rows, byte[] buffer)
		{
		}

		/// <summary>
		/// Filters an indexed image into count ARGB pixels. Each tap looks up four palette bytes at
		/// index * 4 and weights them, so the palette needs four bytes per entry.
		/// </summary>
		internal override void RemoveView (int[] pixels, int offset, int x, int y, int count)
		{
			this.lastAddress.BuildAspect(x + this.logInitialized, y + this.pathLength, count);

			int[] sums = new int [4];
			int color = 0;

			uint scale = this.pathSet.RebuildSolution;
			int middle = (int) scale << 8;
			int startX = ((int) scale * this.namesInstance) >> 1;
			int startY = ((int) scale * this.pathInitialized) >> 1;

			short[] weights = this.pathSet.DisableComponent;

			do
			{
				this.lastAddress.FindPane (ref x, ref y);
				x += (this.colorHeader - startX);
				y += (this.nextTimer - startY);

				// Half of 16384 is a rounding bias for the division by the weight total, which is
				// close to 16384 for a normalized table.
				sums[0] = sums[1] = sums[2] = sums[3] = Dialog.parentFilter >> 1;

				int pixelY = y >> 8;
				int nextY = ((0xff - (y & 0xff)) * this.activePropStore) >> 8;
           
				int totalLength = 0;

				int pixelX = x >> 8;
				int nextX = ((0xff - (x & 0xff)) * this.lastFilter) >> 8;
           
				int topX = nextX;

				// Row indices are counted from the opposite edge, currentNames - row - 1, so the
				// source is read flipped vertically.
				color = this.OpenPane(pixelX, this.currentNames - pixelY - 1);  
           
				int kX = pixelX;
				int kY = pixelY;
           
				do
				{
					int ky = weights [nextY];

					nextX = topX;
					do
					{
						int currentLength = (ky * weights [nextX] + (Dialog.parentFilter >> 1)) >> 14;
               
						// Palette bytes 0, 1, 2 and 3 become red, green, blue and alpha in the
						// packed result.
						sums[0] += this.uriCount [color * 4] * currentLength;
						sums[1] += this.uriCount [color * 4 + 1] * currentLength;
						sums[2] += this.uriCount [color * 4 + 2] * currentLength;
						sums[3] += this.uriCount [color * 4 + 3] * currentLength;
						totalLength += currentLength;

						// next pixel
						nextX += this.lastFilter;
						// The first index at or past the table end marks the last tap on this row;
						// kX advances only when another tap follows.
						if (nextX >= middle)
							break;

						kX++;
						color = this.OpenPane(kX, this.currentNames - kY - 1); 
					}
					while (true);

					nextY += this.activePropStore;
					if (nextY >= middle)
						break;

					// next line
					kX = pixelX;
					kY++;
					color = this.OpenPane(kX, this.currentNames - kY - 1); 
				}
				while (true);

				sums[0] /= totalLength;
				sums[1] /= totalLength;
				sums[2] /= totalLength;
				sums[3] /= totalLength;
				if (sums[0] < 0)
					sums[0] = 0;
				if (sums[1] < 0)
					sums[1] = 0;
				if (sums[2] < 0)
					sums[2] = 0;
				if (sums[3] < 0)
					sums[3] = 0;
				if (sums[3] > 255)
					sums[3] = 255;
				// Alpha is clamped and then scaled by the sampler's alpha byte; (a * alpha + 255)
				// >> 8 keeps 255 * 255 at 255.
				sums[3] = ((sums[3] * this.activeLock + 0xff) >> 8);
				if (sums[0] > 255)
					sums[0] = 255;
				if (sums[1] > 255)
					sums[1] = 255;
				if (sums[2] > 255)
					sums[2] = 255;

				pixels [offset] = (sums[3] << 24) + (sums[0] << 16) + (sums[1] << 8) + (sums[2]);
				
				offset++;

				this.lastAddress = AssistantStream.NavigateGroup (this.lastAddress);
				count--;
			}
			while (count > 0);
		}
	}
  
	/// <summary>
	/// Filtered sampler for 4-byte-per-pixel images. An optional second sampler can supply the
	/// alpha channel instead of the image's fourth byte.
	/// </summary>
	class DeploymentSettings : ConnectionSerializer
	{
		DirectoryList alphaSampler;
		protected byte[] idHandle;
		protected int variableHandle;
		protected int currentNames;

		protected int parentLine = 14;
    
		internal DeploymentSettings (MivaFen.Content.PdfVisualImage image, AssistantStream mapper, Dialog filter, byte alpha, DirectoryList alphaSampler) : base (image, mapper, filter, alpha)
		{
			this.idDisposed = 4;
			this.variableHandle = image.Width;
			this.currentNames = image.Height;
			this.alphaSampler = alphaSampler;
			this.idHandle = ((MivaFen.Core.PdfImageStream) image.ImageStream).Strips[0];
		}
    
		internal override void RemoveView (int[] pixels, int offset, int x, int y, int count)
		{
			this.lastAddress.BuildAspect (x + this.logInitialized, y + this.pathLength, count);

			int[] sums = new int [4];
			int position = 0;
			int originalOffset = offset;

			uint scale = this.pathSet.RebuildSolution;
			int middle = (int) scale << 8;
			int startX = ((int) scale * this.namesInstance) >> 1;
			int startY = ((int) scale * this.pathInitialized) >> 1;

			short[] weights = this.pathSet.DisableComponent;

			// The alpha sampler runs before the main loop, which overwrites x and y; this way it
			// starts from the same destination position.
			int[] alphaPixels = new int [count];

			if (this.alphaSampler != null)
				this.alphaSampler.RemoveView (alphaPixels, 0, x, y, count);

			do
			{
				this.lastAddress.FindPane (ref x, ref y);
				x += (this.colorHeader - startX);
				y += (this.nextTimer - startY);

				sums [0] = sums [1] = sums [2] = sums [3] = Dialog.parentFilter >> 1;

				int pixelY = y >> 8;
				int nextY = ((0xff - (y & 0xff)) * this.activePropStore) >> 8;
           
				int totalLength = 0;

				int pixelX = x >> 8;
				int nextX = ((0xff - (x & 0xff)) * this.lastFilter) >> 8;
           
				int topX = nextX;

				int kX = pixelX;
				int kY = pixelY;
				int yy = kY;
           
				do
				{
					yy = kY;
					// Out-of-range rows and columns are clamped for each tap, so the footprint
					// repeats the edge pixels near the border.
					if (yy < 0)
						yy = 0;
					else if (yy >= this.currentNames)
						yy = this.currentNames - 1;

					int ky = weights [nextY];

					nextX = topX;

					int xx = kX;

					do
					{
						xx = kX;
						if (xx < 0)
							xx = 0;
						else if (xx >= this.variableHandle)
							xx = this.variableHandle - 1;

						// Rows are read flipped vertically, and idDisposed (4) is the number of
						// bytes per pixel.
						position = ((this.currentNames - yy - 1) * this.variableHandle + xx) * this.idDisposed;
               
						int currentLength = (ky * weights [nextX] + (Dialog.parentFilter >> 1)) >> 14;
               
						sums [0] += this.idHandle [position] * currentLength;
						sums [1] += this.idHandle [position + 1] * currentLength;
						sums [2] += this.idHandle [position + 2] * currentLength;
						sums [3] += this.idHandle [position + 3] * currentLength;

						totalLength += currentLength;

						// next pixel
						nextX += this.lastFilter;
						if (nextX >= middle)
							break;
						kX++;
					}
					while (true);

					nextY += this.activePropStore;
					if (nextY >= middle)
						break;

					// next line
					kX = pixelX;
					kY++;
				}
				while (true);

				sums [0] /= totalLength;
				sums [1] /= totalLength;
				sums [2] /= totalLength;
				sums [3] /= totalLength;
				if (sums [0] < 0)
					sums [0] = 0;
				if (sums [1] < 0)
					sums [1] = 0;
				if (sums [2] < 0)
					sums [2] = 0;
				if (sums [3] < 0)
					sums [3] = 0;
				if (sums [3] > 255)
					sums [3] = 255;
				if (sums [0] > 255)
					sums [0] = 255;
				if (sums [1] > 255)
					sums [1] = 255;
				if (sums [2] > 255)
					sums [2] = 255;

				pixels [offset] = (((sums [3] * this.activeLock + 0xff) >> 8) << 24) + (sums [0] << 16) + (sums [1] << 8) + (sums [2]);
				offset++;

				this.lastAddress = AssistantStream.NavigateGroup (this.lastAddress);
				count--;
			}
			while (count > 0);

			// Replaces the alpha just computed with the low byte of the alpha sampler's pixel,
			// scaled by this sampler's alpha byte.
			if (this.alphaSampler != null)
			{
				for (int pixelPosition = 0; pixelPosition <  alphaPixels.Length; pixelPosition++)
				{
					pixels[originalOffset + pixelPosition] = (pixels[originalOffset + pixelPosition] & 0xffffff) + ((((alphaPixels[pixelPosition] & 0xff) * this.activeLock + 0xff) >> 8) << 24);
				}
			}
		}
	}

	/// <summary>
	/// Filtered sampler for 3-byte-per-pixel images. The output is always opaque apart from the
	/// sampler's own alpha byte.
	/// </summary>
	class ActivatorTree : ConnectionSerializer
	{
		protected byte[] idHandle;
		protected int variableHandle;
		protected int currentNames;

		protected int parentLine = 14;
    
		internal ActivatorTree (MivaFen.Content.PdfVisualImage image, AssistantStream mapper, Dialog filter, byte alpha) : base (image, mapper, filter, alpha)
		{
			this.idDisposed = 3;
			this.variableHandle = image.Width;
			this.currentNames = image.Height;
			this.idHandle = ((MivaFen.Core.PdfImageStream) image.ImageStream).Strips[0];
		}
    
		internal override void RemoveView (int[] pixels, int offset, int x, int y, int count)
		{
			this.lastAddress.BuildAspect(x + this.logInitialized, y + this.pathLength, count);

			int[] sums = new int [3];
			int position = 0;

			uint scale = this.pathSet.RebuildSolution;
			int middle = (int) scale << 8;
			int startX = ((int) scale * this.namesInstance) >> 1;
			int startY = ((int) scale * this.pathInitialized) >> 1;

			short[] weights = this.pathSet.DisableComponent;

			do
			{
				this.lastAddress.FindPane(ref x, ref y);
				x += (this.colorHeader - startX);
				y += (this.nextTimer - startY);

				sums[0] = sums[1] = sums[2] = Dialog.parentFilter >> 1;

				int pixelY = y >> 8;
				int nextY = ((0xff - (y & 0xff)) * this.activePropStore) >> 8;
           
				int totalLength = 0;

				int pixelX = x >> 8;
				int nextX = ((0xff - (x & 0xff)) * this.lastFilter) >> 8;
           
				int topX = nextX;

				int kX = pixelX;
				int kY = pixelY;

				int yy = kY;
				int xx = kX;

				do
				{
					yy = kY;
					if (yy < 0)
						yy = 0;
					else if (yy >= this.currentNames)
						yy = this.currentNames - 1;
					int ky = weights[nextY];

					nextX = topX;

					do
					{
						xx = kX;
						if (xx < 0)
							xx = 0;
						else if (xx >= this.variableHandle)
							xx = this.variableHandle - 1;

						position = ((this.currentNames - yy - 1) * this.variableHandle + xx) * this.idDisposed;
               
						int currentLength = (ky * weights[nextX] + (Dialog.parentFilter >> 1)) >> 14;
               
						sums[0] += this.idHandle[position] * currentLength;
						sums[1] += this.idHandle[position + 1] * currentLength;
						sums[2] += this.idHandle[position + 2] * currentLength;
						totalLength += currentLength;

						// next pixel
						nextX += this.lastFilter;
						if (nextX >= middle)
							break;

						kX++;
					}
					while (true);

					nextY += this.activePropStore;
					if (nextY >= middle)
						break;

					// next line
					kX = pixelX;
					kY++;
				}
				while (true);

				sums[0] /= totalLength;
				sums[1] /= totalLength;
				sums[2] /= totalLength;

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
				// There is no source alpha, so alpha is full coverage scaled by activeLock; with
				// activeLock 255 it stays 255.
				pixels[offset] = (((255 * this.activeLock + 0xff) >> 8) << 24) + (sums[0] << 16) + (sums[1] << 8) + (sums[2]);
				offset++;

				this.lastAddress = AssistantStream.NavigateGroup (this.lastAddress);
				count--;
			}
			while (count > 0);
		}
	}

	/// <summary>
	/// Base sampler: holds the mapper, the source image, a half-pixel offset and the alpha byte
	/// that every RemoveView applies.
	/// </summary>
	class DirectoryList
	{
		/// <summary>
		/// 1.0 in 8.8 fixed point; the bilinear weights are built from it.
		/// </summary>
		protected const int firstAddress = (1 << 8);
		protected const int currentWrapper = 8;
		protected const int nameHeader = (255);

		protected AssistantStream lastAddress;
		protected MivaFen.Content.PdfVisualImage currentAddress;

		protected int colorHeader;
		protected int nextTimer;

		protected double logInitialized;
		protected double pathLength;

		protected int idDisposed;
		protected byte activeLock;

		internal DirectoryList (MivaFen.Content.PdfVisualImage image, AssistantStream mapper, byte alpha)
		{
			this.currentAddress = image;
			this.lastAddress = mapper;
			this.activeLock = alpha;
        
			// Destination coordinates are offset by half a pixel before BuildAspect, so each
			// output pixel is sampled at its centre.
			this.logInitialized = this.pathLength = 1.0 / 2.0;
			// Half a source pixel in 8.8 fixed point (128). The samplers add or subtract it so
			// that pixel centres fall on whole coordinates.
			this.colorHeader = this.nextTimer = ((1 << 8) >> 1);
		} 
    
		/// <summary>
		/// Exposes the mapper, which RemoveView replaces with NavigateGroup's result after every
		/// pixel.
		/// </summary>
		internal AssistantStream Exit
		{
			get
			{
				return this.lastAddress;
			}
			set
			{
				this.lastAddress = value;
			}
		}
		internal MivaFen.Content.PdfVisualImage DisconnectClient
		{
			get
			{
				return this.currentAddress;
			}
		}

		/// <summary>
		/// No-op here; ConnectionSerializer overrides it to derive the filter step and footprint.
		/// </summary>
		internal virtual void CloseDialog ()
		{
		}

		/// <summary>
		/// Writes count ARGB pixels into pixels from offset on; the base version writes nothing.
		/// </summary>
		internal virtual void RemoveView (int[] pixels, int offset, int x, int y, int count)
		{
		}
	}
  
	/// <summary>
	/// Bilinear sampler for indexed images packed at 1, 2 or 4 bits per pixel; pixels are unpacked
	/// from the most significant bits down.
	/// </summary>
	class NodeAttribute : FileStack
	{
		int mask;
		int pixelsPerByte;
		int stride;

		int bitsPerComponent;

		internal NodeAttribute (MivaFen.Content.PdfVisualImage image, AssistantStream mapper, byte[] palette, byte alpha) : base (image, mapper, palette, alpha)
		{
			this.idDisposed = 1;
			this.bitsPerComponent = image.BitsPerComponent;
			this.pixelsPerByte = 8 / this.bitsPerComponent;

			switch (this.bitsPerComponent)
			{
				case 1:
					this.mask = 0x01;
					this.stride = (image.Width + 7) / 8;
					break;
				case 2:
					this.mask = 0x03;
					this.stride = (image.Width + 3) / 4;
					break;
				case 4:
					this.mask = 0x0f;
					this.stride = (image.Width + 1) / 2;
					break;
				default:
					this.mask = 0xff;
					break;
			}
		}
    
		/// <summary>
		/// Does no bounds checking of its own; FileStack.RemoveView clamps x and y before each
		/// call.
		/// </summary>
		internal override int OpenPane (int x, int y)
		{
			byte[] idHandle = ((MivaFen.Core.PdfImageStream) this.currentAddress.ImageStream).Strips[0];

			int position = y * this.stride + x / this.pixelsPerByte;
			int remainder = x % this.pixelsPerByte;
			int shift = (this.pixelsPerByte - 1 - remainder) * this.bitsPerComponent;
        
			return ((idHandle[position] >> shift) & this.mask);
		}
	}

	/// <summary>
	/// Bilinear sampler for 8-bit indexed images that takes its palette from the image itself.
	/// </summary>
	class AddinFactory : FileStack
	{
		internal AddinFactory (MivaFen.Content.PdfVisualImage image, AssistantStream mapper, byte alpha) : base (image, mapper, image.Palette, alpha)
		{
			this.idDisposed = 1;
		}

		internal override int OpenPane (int x, int y)
		{
			byte[] idHandle = ((MivaFen.Core.PdfImageStream) this.currentAddress.ImageStream).Strips[0];
			// One byte per pixel, so the row length is the image width.
			return idHandle [y * this.currentAddress.Width + x];
		}
	}
 
	/// <summary>
	/// Bilinear sampler over a four-byte-per-entry palette. Each output pixel blends the four
	/// source pixels around its position.
	/// </summary>
	class FileStack : DirectoryList
	{
		byte[] palette;

		internal FileStack (MivaFen.Content.PdfVisualImage image, AssistantStream mapper, byte[] palette, byte alpha) : base (image, mapper, alpha)
		{
			this.idDisposed = 1;
			this.palette = palette;
		}
    
		internal virtual int OpenPane (int x, int y)
		{
			return 0;
		}
    
		/// <summary>
		/// For each output pixel, splits the 8.8 position into a whole pixel and a fraction, then
		/// weights the 2x2 neighbourhood by products of fraction complements that sum to 65536. The
		/// weighted sum is shifted right by 16.
		/// </summary>
		internal override void RemoveView (int[] pixels, int offset, int x, int y, int count)
		{
			this.lastAddress.BuildAspect(x + this.logInitialized, y + this.pathLength, count);

			int width = this.currentAddress.Width;
			int height = this.currentAddress.Height;

			int[] sums = new int [4];

			do
			{
				// x and y are reset to 0 before each FindPane call, so only the values it sets are
				// used.
				x = 0;
				y = 0;
				this.lastAddress.FindPane (ref x, ref y);
				x -= this.colorHeader;
				y -= this.nextTimer;
           
				int colorIndex;

				int gatherX = x >> 8;
				int gatherY = y >> 8;

				// Half of 65536 is a rounding bias for the final shift by 16.
				sums[0] = sums[1] = sums[2] = sums[3] = (1 << 8 << 8) >> 1;

				// Only the fraction stays in x and y from here on; gatherX and gatherY hold the
				// top-left pixel.
				x &= 0xFF;
				y &= 0xFF;

				int rX;
              
				int pixelX = gatherX;
				if (pixelX < 0)
					pixelX = 0;
				if (pixelX >= width)
					pixelX = width - 1;
              
				int pixelY = gatherY;
				if (pixelY < 0)
					pixelY = 0;
				if (pixelY >= height)
					pixelY = height - 1;

				colorIndex = this.OpenPane(pixelX, this.currentAddress.Height - pixelY - 1);

				// With fractions 64 and 0 the four weights are 49152, 16384, 0 and 0. Palette
				// values 0 and 255 then give (32768 + 16384 * 255) >> 16 = 64.
				rX = (firstAddress - x) * (firstAddress - y);
           
				sums[0] += rX * this.palette [4 * colorIndex];
				sums[1] += rX * this.palette [4 * colorIndex + 1];
				sums[2] += rX * this.palette [4 * colorIndex + 2];
				sums[3] += rX * this.palette [4 * colorIndex + 3];

				pixelX = gatherX + 1;
				if (pixelX < 0)
					pixelX = 0;
				if (pixelX >= width)
					pixelX = width - 1;
				colorIndex = this.OpenPane(pixelX, this.currentAddress.Height - pixelY - 1);
				rX = x * (firstAddress - y);

				sums[0] += rX * this.palette [4 * colorIndex];
				sums[1] += rX * this.palette [4 * colorIndex + 1];
				sums[2] += rX * this.palette [4 * colorIndex + 2];
				sums[3] += rX * this.palette [4 * colorIndex + 3];

				pixelX = gatherX;
				if (pixelX < 0)
					pixelX = 0;
				if (pixelX >= width)
					pixelX = width - 1;
               
				pixelY = gatherY + 1;

				if (pixelY < 0)
					pixelY = 0;
				if (pixelY >= height)
					pixelY = height - 1;
				if (pixelY >= height)
					pixelY = height - 1;

				colorIndex = this.OpenPane(pixelX, this.currentAddress.Height - pixelY - 1);

				rX = (firstAddress - x) * y;

				sums[0] += rX * this.palette [4 * colorIndex];
				sums[1] += rX * this.palette [4 * colorIndex + 1];
				sums[2] += rX * this.palette [4 * colorIndex + 2];
				sums[3] += rX * this.palette [4 * colorIndex + 3];

				pixelX = gatherX + 1;
				if (pixelX < 0)
					pixelX = 0;
				if (pixelX >= width)
					pixelX = width - 1;
				colorIndex = this.OpenPane(pixelX, this.currentAddress.Height - pixelY - 1);
				rX = x * y;

				sums[0] += rX * this.palette [4 * colorIndex];
				sums[1] += rX * this.palette [4 * colorIndex + 1];
				sums[2] += rX * this.palette [4 * colorIndex + 2];
				sums[3] += rX * this.palette [4 * colorIndex + 3];
           
				// Alpha is scaled by activeLock with 255 added before the shift, while the colour
				// channels are taken straight from the top 16 bits of their sums.
				pixels [offset] = (((255 + (sums[3] >> 16) * this.activeLock) >> 8) << 24) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + (sums[2] >> 16);

				offset++;

				this.lastAddress = AssistantStream.NavigateGroup (this.lastAddress);
				count--;
			}
			while (count > 0);
		}
	}
}
