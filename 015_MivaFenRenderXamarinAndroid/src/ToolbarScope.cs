/*
 * Resamples source images into packed ARGB pixels by weighting the source pixels around each
 * output pixel with a separable filter. ToolbarScope turns a QueueContext weight function into a
 * symmetric table of 1.14 fixed-point weights, 256 entries per unit of distance. The table is
 * normalised so the weights used for each sub-pixel phase sum to exactly 0x4000.
 * BatchBuildTreeNode on PackageList must run first, because it derives 1/256-unit scale factors
 * from the transform. Each SearchConnection then walks that table for every output pixel, reading
 * samples through a palette, packed bits, or RGB/RGBA bytes.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ToolbarScope
    {
        /// <summary>
        /// 14 is the fixed-point shift, which makes 1 &lt;&lt; 14 = 0x4000 stand for a weight of
        /// 1.0.
        /// </summary>
        internal const int versionCache = 14;
        internal const int rootContainer = 0x4000;
        internal const int containerCache = 0x3FFF;
        internal const int cancelEnabled = 8;
        /// <summary>
        /// Table entries per unit of filter distance. The SearchConnection methods treat one entry
        /// step as 1/256 of a pixel.
        /// </summary>
        internal const int outputList = 256;
        internal const int activeCancel = outputList - 1;

        /// <summary>
        /// Filter radius as given to OpenTreeNode.
        /// </summary>
        private double optionsMap;
        /// <summary>
        /// Tap count, twice the radius rounded up. It is 0 until OpenTreeNode runs.
        /// </summary>
        private uint reasonHeader;
        private int pathEnabled;
        /// <summary>
        /// Weight table of reasonHeader * 256 shorts. The entry at index maskKey * 256 + phase is
        /// the weight of tap maskKey at sub-pixel phase.
        /// </summary>
        private short[] lastName;

        internal ToolbarScope()
        {
            lastName = new short[outputList];
        }

        /// <summary>
        /// Tap count, which the callers shift left by 8 to get the table length used as their loop
        /// bound.
        /// </summary>
        internal uint SplitTextFile
        {
            get
            {
                return reasonHeader;
            }
        }

        /// <summary>
        /// Returns the table array itself, so later calls to OpenTreeNode or OpenReference can
        /// change what a caller holds.
        /// </summary>
        internal short[] AttachDatabase
        {
            get
            {
                return lastName;
            }
        }

		/// <summary>
		/// For each of the 256 phases, rescales the reasonHeader weights spaced 256 apart until
		/// they sum to exactly 0x4000. It then mirrors the table again so it stays symmetric.
		/// </summary>
		internal void ExtractMethod()	//we think it normilize the matrix by columns.
		{
			uint index;
			int colorAvailable = 1;

			// The loop advances index only once a phase's sum matches. Any corrected phase is
			// summed again on the next pass.
			for (index = 0; index < outputList; )
			{
				int sum = 0;

				for (uint maskKey = 0; maskKey < reasonHeader; maskKey++)
				{
					sum += lastName[maskKey * outputList + index];
				}

				if (sum != rootContainer)
				{
					// Example: weights summing to 16000 are each scaled by 16384 / 16000 = 1.024
					// and then rounded.
					double sum2 = (double)rootContainer / (double)sum;
					sum = 0;

					for (uint maskKey = 0; maskKey < reasonHeader; maskKey++)
					{
						// Adding 0.5 before truncating to short rounds each non-negative scaled
						// weight to the nearest integer. The loop also collects the new sum.
						sum += lastName[maskKey * outputList + index] = (short)(lastName[maskKey * outputList + index] * sum2 + 0.5);
					}

					// After this line, sum holds the leftover rounding error. At 16385, delta is
					// -1 and one tap is lowered by one.
					sum -= rootContainer;
					int delta = sum > 0 ? -1 : 1;

					// At most one weight is nudged per pass, and none when the error is already
					// zero.
					int count = (reasonHeader == 0 || sum == 0) ? 0 : 1;

					for (uint maskKey = 0; maskKey < count;)
					{
						colorAvailable ^= 1;
						// count is at most 1, so maskKey is 0 on the only pass and t is
						// reasonHeader/2 on either branch of the toggle.
						uint t = (colorAvailable != 0) ? reasonHeader / 2 + maskKey / 2 : reasonHeader / 2 - maskKey / 2;
						int current = lastName[t * outputList + index];

						// A weight already at 0x4000 or above is left alone.
						if (current < rootContainer)
						{
							lastName[t * outputList + index] += (short)delta;
							sum += delta;
						}

						maskKey++;
					}

					continue;
				}

				index++;
			}

			// The nudges above touch only single entries. Copying the left half over the right
			// keeps the table mirrored about index reasonHeader * 128.
			uint index2 = reasonHeader << 7;

			for (index = 0; index < index2; index++)
			{
				lastName[index2 + index] = lastName[index2 - index];
			}

			// Index 0 is never written by the mirror loop, so it takes the value of the last
			// entry.
			index2 = (reasonHeader << 8) - 1;
			lastName[0] = lastName[index2];

		}

        /// <summary>
        /// Example: radius 2.0 gives 4 taps, a 1024-entry table and pathEnabled = -(2 - 1) = -1.
        /// </summary>
        internal void OpenTreeNode(double versionCache)
        {
            optionsMap = versionCache;
            double optionsContainer = (double)versionCache;
            reasonHeader = ((uint)(Math.Ceiling(optionsContainer))) * 2;
            pathEnabled = -((int)(reasonHeader / 2) - 1);

            uint menuContainer = (reasonHeader << 8);

            // The table only grows. A smaller radius keeps the larger array and uses just its
            // first reasonHeader * 256 entries.
            if (menuContainer > lastName.Length)
            {
                lastName = new short[menuContainer];
            }
        }

        /// <summary>
        /// Fills the table from the weight function, sampled every 1/256 of a unit outward from the
        /// centre. Normalisation runs unless rootContainer is false.
        /// </summary>
        internal void OpenReference(QueueContext versionCache, bool rootContainer = true)
        {
            double timeCache = versionCache.NavigateMenuItem;
            this.OpenTreeNode(timeCache);

            uint index, index2;

            // For 4 taps the centre is 512. The loop runs index 0 to 511 and writes entries 512 to
            // 1023 and, mirrored, 512 down to 1.
            for (index2 = reasonHeader << 7, index = 0; index < index2; index++)
            {
                double newTime = index / 256.0;
                double heuristicRank = versionCache.OpenNode(newTime);
                // Weights become 1.14 fixed point by truncation. For example, 2/3 * 16384 =
                // 10922.67 is stored as 10922.
                lastName[index2 + index] = lastName[index2 - index] = (short)(heuristicRank * ToolbarScope.rootContainer);
            }

            index2 = (reasonHeader << 8) - 1;
            lastName[0] = lastName[index2];

            if (rootContainer) this.ExtractMethod();
        }
    }


	/// <summary>
	/// Weight function for the table: NavigateMenuItem is the radius and OpenNode gives the weight
	/// at a distance. This base has radius 0 and returns the distance unchanged.
	/// </summary>
	internal class QueueContext
	{
		protected double versionCache;

		public QueueContext() { }

		internal double NavigateMenuItem
		{
			get
			{
				return versionCache;
			}
		}

		internal virtual double OpenNode(double versionCache)
		{
			return versionCache;
		}
	}


	/// <summary>
	/// Triangle weight with radius 1, falling linearly from 1 at distance 0 to 0 at distance 1.
	/// </summary>
	internal class DeploymentToken : QueueContext
	{
		internal DeploymentToken()
		{
			versionCache = 1;
		}

		internal override double OpenNode(double versionCache)
		{
			return 1.0 - versionCache;
		}
	}


	/// <summary>
	/// Cubic B-spline with radius 2. It gives (8 - 4) / 6 = 2/3 at distance 0, (27 - 32 + 6) / 6 =
	/// 1/6 at 1, and 0 at 2.
	/// </summary>
	internal class ControlInfo : QueueContext
	{
		internal ControlInfo()
		{
			versionCache = 2.0;
		}

		internal override double OpenNode(double versionCache)
		{
			return 1.0 / 6.0 *
					(OrderMenuItem(versionCache + 2) - 4.0 * OrderMenuItem(versionCache + 1) +
					6.0 * OrderMenuItem(versionCache) - 4.0 * OrderMenuItem(versionCache - 1.0));
		}

		/// <summary>
		/// Truncated cube: 0 for non-positive input, otherwise the value cubed.
		/// </summary>
		double OrderMenuItem(double versionCache)
		{
			if (versionCache <= 0d)
				return 0.0;
			else
				return versionCache * versionCache * versionCache;
		}
	}


	/// <summary>
	/// Filters a 1-bit image into opaque grey pixels. Each output pixel unpacks the block of source
	/// bits it covers into a byte buffer first, rather than reading pixel by pixel.
	/// </summary>
	internal class ComponentSet : MenuInvoker
	{
		private int versionCache;
		private int rootContainer;
		private int containerCache;
		private byte[] cancelEnabled;

		internal ComponentSet(Content.PdfVisualImage versionCache, TeltanexType rootContainer,
						ToolbarScope containerCache, byte[] cancelEnabled, byte outputList)
			: base(versionCache, rootContainer, containerCache, cancelEnabled, outputList)
		{
			cancelLength = 1;
			this.rootContainer = 8;
			this.versionCache = 0x01;
			this.containerCache = (lastGenerator + 7) >> 3;
			// Scratch block for AttachPartition. Each block of columns * rows must fit in its
			// 65536 bytes.
			this.cancelEnabled = new byte[0x10000];
		}

		/// <summary>
		/// Not used by this class's SearchConnection, which reads through AttachPartition instead.
		/// </summary>
		internal override int DisposeIcon(int versionCache, int rootContainer)
		{
			return 0;
		}

		/// <summary>
		/// Unpacks a block of cancelEnabled rows by containerCache columns, starting at column
		/// versionCache and image row rootContainer, one byte (0 or 1) per sample.
		/// </summary>
		internal override void AttachPartition(int versionCache, int rootContainer,
									int containerCache, int cancelEnabled, byte[] outputList)
		{
			int column, i, tempBitmapIndex, byteIndex, bitIndex;
			byte value = 0;

			for (int rowIndex = 0; rowIndex < cancelEnabled; rowIndex++)
			{
				i = rootContainer + rowIndex;
				// Rows outside the image reuse the nearest edge row.
				if (i < 0) i = 0;
				else if (i >= address) i = address - 0x01;

				tempBitmapIndex = i * this.containerCache;
				int columnIndex = 0;

				column = (versionCache + columnIndex);
				// Columns left of the image repeat the row's first sample, bit 7 of its first
				// byte.
				if (column < 0)
				{
					column = 0;
					byteIndex = tempBitmapIndex;
					bitIndex = 7;
					value = (byte)(messageCount[byteIndex] >> bitIndex);
					outputList[rowIndex * containerCache + columnIndex] = value;

					columnIndex++;

					for (; (versionCache + columnIndex) < 0;)
					{
						outputList[rowIndex * containerCache + columnIndex] = value;
						columnIndex++;
					}
				}

				// Columns past the right edge are not read. The last loop fills them with the last
				// value read.
				int n = Math.Min(containerCache, lastGenerator - versionCache);

				for (; columnIndex < n; columnIndex++)
				{
					column = (versionCache + columnIndex);
					byteIndex = i * this.containerCache + (column / this.rootContainer);
					bitIndex = (column % this.rootContainer);
					int shift = (7 - bitIndex);
					value = (byte)((messageCount[byteIndex] >> shift) & this.versionCache);
					outputList[rowIndex * containerCache + columnIndex] = value;
				}

				for (; columnIndex < containerCache; columnIndex++)
				{
					outputList[rowIndex * containerCache + columnIndex] = value;
				}
			}
		}

		/// <summary>
		/// Grey version of MenuInvoker.SearchConnection. It differs in fetching the covered block
		/// through AttachPartition and in writing a fixed alpha of 255.
		/// </summary>
		internal override void SearchConnection(int[] versionCache, int rootContainer,
						int containerCache, int cancelEnabled, int outputList)
		{
			optionsHandle.EnableMenu(containerCache + timerHeader, cancelEnabled + propStoreEnabled, outputList);

			int gray = 0;
			int level = 0;

			int j = (int)activeCancel.SplitTextFile;
			int p = j << 8;
			int r = (j * optionsMap) >> 1;
			int s = (j * reasonHeader) >> 1;
			int l = (j * optionsMap + 255) >> 8;
			short[] cat = activeCancel.AttachDatabase;

			do
			{
				optionsHandle.RemoveStream(ref containerCache, ref cancelEnabled);

				containerCache += containerInitialized - r;
				cancelEnabled += dataInstance - s;

				gray = 0x2000;

				int rowStart = cancelEnabled >> 8;
				int offset = ((0xFF - (cancelEnabled & 0xff)) * lastName) >> 8;
				int weightSum = 0;
				int columnStart = containerCache >> 8;
				int n = ((0xFF - (containerCache & 0xff)) * pathEnabled) >> 8;
				int tempRow = n;

				// Counts the table steps before n reaches p, which is the inner loop's trip count.
				// Example: p = 1024, n = 100, step 128 gives 1051 / 128 = 8 columns.
				int columns = (p - n + pathEnabled - 1) / pathEnabled;
				int rows = (p - offset + lastName - 1) / lastName;

				// The image is addressed bottom-up. The block starts rows - 1 rows below the image
				// row address - rowStart - 1, which is the first row the filter visits.
				AttachPartition(columnStart, address - rowStart - rows, columns, rows, this.cancelEnabled);

				// Rising filter rows map to falling block rows because of the bottom-up
				// addressing.
				int rowIndex = rows - 1;

				while (true)
				{
					int currentValue = cat[offset];
					n = tempRow;
					int columnIndex = 0;

					while (true)
					{
						// A bit becomes level 0 or 255.
						level = 255 * this.cancelEnabled[rowIndex * columns + columnIndex];
						int activeValue = (currentValue * cat[n] + 0x2000) >> colorAvailable;
						gray += level * activeValue;

						weightSum += activeValue;

						n += pathEnabled;

						if (n >= p)
						{
							break;
						}

						columnIndex++;
					}

					offset += lastName;
					if (offset >= p)
					{
						break;
					}

					rowIndex--;
				}

				gray /= weightSum;

				if (gray < 0) gray = 0;
				else if (gray > 255) gray = 255;

				// -16777216 is 0xFF000000, so every grey pixel gets alpha 255 and the same value
				// in all three colour bytes.
				versionCache[rootContainer] = -16777216 + (gray << 16) + (gray << 8) + gray;
				rootContainer++;

				optionsHandle = TeltanexType.NavigateRegistry(optionsHandle);

				outputList--;
			}

			while (outputList > 0);
		}
	}

	/// <summary>
	/// Reads packed 1, 2, 4 or 8 bit indices for MenuInvoker's palette lookup, with every
	/// coordinate clamped to the image.
	/// </summary>
	internal class CommandQueue : MenuInvoker
	{
		private int versionCache;
		private int rootContainer;
		private int containerCache;
		private int outputList;

		internal CommandQueue(Content.PdfVisualImage versionCache, TeltanexType rootContainer,
						ToolbarScope containerCache, byte[] cancelEnabled, byte outputList)
			: base(versionCache, rootContainer, containerCache, cancelEnabled, outputList)
		{
			cancelLength = 1;
			this.outputList = versionCache.BitsPerComponent;
			this.rootContainer = 8 / this.outputList;

			switch (this.outputList)
			{
				case 0x01:
					this.versionCache = 0x01;
					this.containerCache = (lastGenerator + 7) >> 3;
					return;
				case 0x02:
					this.versionCache = 0x03;
					this.containerCache = (lastGenerator + 3) >> 2;
					return;
				case 0x04:
					this.versionCache = 0x0F;
					this.containerCache = (lastGenerator + 1) >> 1;
					return;
				default:
					this.versionCache = 0xFF;
					this.containerCache = lastGenerator;
					return;
			}
		}

		/// <summary>
		/// Out-of-range coordinates read the nearest edge sample, so the filter footprint may
		/// overhang the image.
		/// </summary>
		internal override int DisposeIcon(int versionCache, int rootContainer)
		{
			if (versionCache < 0) versionCache = 0;
			if (versionCache >= lastGenerator) versionCache = lastGenerator - 1;

			if (rootContainer < 0) rootContainer = 0;
			if (rootContainer >= address) rootContainer = address - 1;

			int byteIndex = rootContainer * containerCache + (versionCache / this.rootContainer);
			int bitIndex = (versionCache % this.rootContainer);
			// At 4 bits, column 3 is in byte 1 with bitIndex 1, so shift = (2 - 1 - 1) * 4 = 0 and
			// the low nibble is read.
			int shift = ((this.rootContainer - 0x01 - bitIndex) * outputList);

			return (messageCount[byteIndex] >> shift) & this.versionCache;
		}

		/// <summary>
		/// Block form of DisposeIcon. It writes containerCache samples per row into outputList,
		/// clamping both row and column.
		/// </summary>
		internal override void AttachPartition(int versionCache, int rootContainer,
						int containerCache, int cancelEnabled, byte[] outputList)
		{
			int column;
			int i;
			int tempBitmapIndex;
			int bitIndex;

			for (int rowIndex = 0; rowIndex < cancelEnabled; rowIndex++)
			{
				i = rootContainer + rowIndex;
				if (i < 0) i = 0;
				if (i >= address) i = address - 1;

				for (int columnIndex = 0; columnIndex < containerCache; columnIndex++)
				{
					column = (versionCache + columnIndex);

					if (column < 0)
						column = 0;
					if (column >= lastGenerator)
						column = (lastGenerator - 1);

					tempBitmapIndex = i * this.containerCache + (column / this.rootContainer);
					bitIndex = (column % this.rootContainer);
					int shift = ((this.rootContainer - 0x01 - bitIndex) * this.outputList);

					outputList[rowIndex * containerCache + columnIndex] =
						(byte)((messageCount[tempBitmapIndex] >> shift) & this.versionCache);
				}
			}
		}
	}

	/// <summary>
	/// Holds the filter table and the scale factors every resampler shares. BatchBuildTreeNode must
	/// run before SearchConnection, since the scale fields stay 0 until then.
	/// </summary>
	internal class PackageList : VectorToken
	{
		protected ToolbarScope activeCancel;
		/// <summary>
		/// optionsMap and reasonHeader are the x and y scales, and pathEnabled and lastName their
		/// inverses, all in 1/256 units.
		/// </summary>
		protected int optionsMap;
		protected int reasonHeader;
		protected int pathEnabled;
		protected int lastName;
		private double parentValues;
		private double nextOptions;
		private double nextManager;

		internal PackageList(Content.PdfVisualImage versionCache, TeltanexType rootContainer, ToolbarScope containerCache, byte cancelEnabled)
			: base(versionCache, rootContainer, cancelEnabled)
		{
			cancelLength = 1;
			nextOptions = nextManager = 1.0;
			// parentValues caps each scale ratio and the product of both at 200. nextOptions and
			// nextManager are extra factors, both 1.0 here.
			parentValues = 200;

			activeCancel = containerCache;
		}

		internal override void BatchBuildTreeNode()
		{
			double ratio_x = optionsHandle.ExtractDisk.XScale;
			double ratio_y = optionsHandle.ExtractDisk.YScale;

			// When the area ratio exceeds the cap, both ratios are scaled down. ratio_y is scaled
			// using the already reduced ratio_x.
			if ((ratio_x * ratio_y) > parentValues)	// too many pixels
			{
				ratio_x *= parentValues / (ratio_x * ratio_y);
				ratio_y *= parentValues / (ratio_x * ratio_y);
			}

			if (ratio_x < 1.0)
				ratio_x = 1.0;

			if (ratio_y < 1.0)
				ratio_y = 1.0;

			if (ratio_x > parentValues)
				ratio_x = parentValues;

			if (ratio_y > parentValues)
				ratio_y = parentValues;

			ratio_x *= nextOptions;
			ratio_y *= nextManager;
			if (ratio_x < 1.0) ratio_x = 1.0;
			if (ratio_y < 1.0) ratio_y = 1.0;

			//set up x and y scale and inverted scale, in 1/256 units.
			optionsMap = (int)(ratio_x * namePosition + 0.5);
			// Example: ratio_x = 2 gives optionsMap = 512 and pathEnabled = 128. Each source pixel
			// then advances the table by 128 entries.
			pathEnabled = (int)((1.0 / ratio_x) * namePosition + 0.5);
			reasonHeader = (int)(ratio_y * namePosition + 0.5);
			lastName = (int)((1.0 / ratio_y) * namePosition + 0.5);
		}
	}


	/// <summary>
	/// Resamples palette images: DisposeIcon returns a palette index and nodeID holds 4 bytes per
	/// palette entry. Subclasses supply DisposeIcon and AttachPartition for their sample layout.
	/// </summary>
	internal class MenuInvoker : PackageList
	{
		protected byte[] messageCount;
		protected int lastGenerator;
		protected int address;
		protected byte[] nodeID;
		/// <summary>
		/// Shift that brings the product of two 1.14 weights back to 1.14.
		/// </summary>
		protected int colorAvailable = 14;

		internal MenuInvoker(Content.PdfVisualImage versionCache, TeltanexType rootContainer,
						ToolbarScope containerCache, byte[] cancelEnabled, byte outputList)
			: base(versionCache, rootContainer, containerCache, outputList)
		{
			cancelLength = 1;

			nodeID = cancelEnabled;

			lastGenerator = versionCache.Width;
			address = versionCache.Height;
			messageCount = (versionCache.ImageStream as Core.PdfImageStream).Strips[0];
		}

		internal virtual int DisposeIcon(int versionCache, int rootContainer)
		{
			return 0;
		}

		internal virtual void AttachPartition(int versionCache, int rootContainer,
							int containerCache, int cancelEnabled, byte[] outputList)
		{
		}

		/// <summary>
		/// Writes outputList ARGB pixels into versionCache from index rootContainer on, each a
		/// normalised weighted sum of the source pixels under the filter footprint.
		/// </summary>
		internal override void SearchConnection(int[] versionCache, int rootContainer,
								int containerCache, int cancelEnabled, int outputList)
		{
			// Starts from the pixel centre, 0.5 past the given coordinates.
			optionsHandle.EnableMenu(containerCache + timerHeader, cancelEnabled + propStoreEnabled, outputList);

			int[] multiplier = new int[4];
			int colorIndex = 0;

			// j taps make a p = j * 256 entry table. r and s are half the footprint, in 1/256
			// source units. Example: 4 taps at scale 512 give r = 1024, four source pixels.
			int j = (int)activeCancel.SplitTextFile;
			int p = j << 8;
			int r = (j * optionsMap) >> 1;
			int s = (j * reasonHeader) >> 1;
			int l = (j * optionsMap + 255) >> 8;
			short[] cat = activeCancel.AttachDatabase;

			do
			{
				// RemoveStream returns the source position through the refs. Below it is split
				// into integer part (>> 8) and fraction (& 0xff).
				optionsHandle.RemoveStream(ref containerCache, ref cancelEnabled);

				// Moves from the centre to the first pixel of the footprint. The 128 is half a
				// pixel in 1/256 units.
				containerCache += containerInitialized - r;
				cancelEnabled += dataInstance - s;

				// Accumulators start at 0x2000, not zero.
				multiplier[0] = multiplier[1] = multiplier[2] = multiplier[3] = 0x2000;

				int rowStart = cancelEnabled >> 8;
				// The fraction sets the first table index. A fraction of 255 gives 0, and smaller
				// fractions start further in, scaled by the inverse scale.
				int offset = ((0xFF - (cancelEnabled & 0xff)) * lastName) >> 8;
				int sum = 0;
				int columnStart = containerCache >> 8;
				int n = ((0xFF - (containerCache & 0xff)) * pathEnabled) >> 8;
				int tempRow = n;

				// Source rows are addressed bottom-up, so filter row rowStart reads image row
				// address - rowStart - 1.
				colorIndex = DisposeIcon(columnStart, address - rowStart - 1);

				int column = columnStart;
				int row = rowStart;

				while (true)
				{
					int currentValue = cat[offset];
					n = tempRow;

					while (true)
					{
						// Example: two weights of 0x4000 give (0x10000000 + 0x2000) >> 14 =
						// 0x4000.
						int levels = (currentValue * cat[n] + 0x2000) >> colorAvailable;

						multiplier[0] += nodeID[colorIndex * 4] * levels;
						multiplier[1] += nodeID[colorIndex * 4 + 1] * levels;
						multiplier[2] += nodeID[colorIndex * 4 + 2] * levels;
						multiplier[3] += nodeID[colorIndex * 4 + 3] * levels;

						sum += levels;

						// Each source column advances the table by the inverse x scale. The row
						// ends once the index passes the table.
						n += pathEnabled;

						if (n >= p)
						{
							break;
						}

						column++;
						colorIndex = DisposeIcon(column, address - row - 1);
					}

					offset += lastName;
					if (offset >= p)
					{
						break;
					}

					column = columnStart;
					row++;
					colorIndex = DisposeIcon(column, address - row - 1);
				}

				// Dividing by the weight sum keeps the result within the source range when weights
				// are clipped at the footprint edge.
				multiplier[0] /= sum;
				multiplier[1] /= sum;
				multiplier[2] /= sum;
				multiplier[3] /= sum;

				if (multiplier[0] < 0) multiplier[0] = 0;
				if (multiplier[1] < 0) multiplier[1] = 0;
				if (multiplier[2] < 0) multiplier[2] = 0;
				if (multiplier[3] < 0) multiplier[3] = 0;
				if (multiplier[3] > 255) multiplier[3] = 255;
				// Scales alpha by the opacity byte: alpha 255 at opacity 128 gives (32640 + 255)
				// >> 8 = 128.
				multiplier[3] = (multiplier[3] * urlDisposed + 255) >> 8;	// pixel alpha * opacity.
				if (multiplier[0] > 255) multiplier[0] = 255;
				if (multiplier[1] > 255) multiplier[1] = 255;
				if (multiplier[2] > 255) multiplier[2] = 255;

				// Palette bytes 0, 1 and 2 go to bits 16, 8 and 0, with alpha in the top byte.
				versionCache[rootContainer] = (multiplier[3] << 24) + (multiplier[0] << 16) + (multiplier[1] << 8) + multiplier[2];
				rootContainer++;

				// The handle is replaced by NavigateRegistry's result before the next RemoveStream
				// call.
				optionsHandle = TeltanexType.NavigateRegistry(optionsHandle);

				// Because of the do-while, one pixel is written before the count is checked.
				outputList--;
			}

			while (outputList > 0);
		}
	}

	/// <summary>
	/// Resamples 4-byte-per-pixel images directly. An optional second VectorToken, when given,
	/// supplies the alpha of every output pixel.
	/// </summary>
	internal class TreeNodeToken : PackageList
	{
		private VectorToken generatorEnabled;
		protected byte[] messageCount;
		protected int lastGenerator;
		protected int address;
		protected int colorAvailable = 14;

		internal TreeNodeToken(Content.PdfVisualImage versionCache, TeltanexType rootContainer,
						ToolbarScope containerCache, byte cancelEnabled, VectorToken outputList)
			: base(versionCache, rootContainer, containerCache, cancelEnabled)
		{
			cancelLength = 4;

			lastGenerator = versionCache.Width;
			address = versionCache.Height;

			generatorEnabled = outputList;
			messageCount = (versionCache.ImageStream as Core.PdfImageStream).Strips[0];
		}

		internal override void SearchConnection(int[] versionCache, int rootContainer,
								int containerCache, int cancelEnabled, int outputList)
		{
			optionsHandle.EnableMenu(containerCache + timerHeader, cancelEnabled + propStoreEnabled, outputList);

			int[] red = new int[4];
			int bitmapLineIndex = 0;
			int k1 = rootContainer;

			int j = (int)activeCancel.SplitTextFile;
			int p = j << 8;
			int r = (j * optionsMap) >> 1;
			int s = (j * reasonHeader) >> 1;
			int l = (j * optionsMap + 255) >> 8;
			short[] cat = activeCancel.AttachDatabase;

			// One mask value per output pixel.
			int[] buffer = new int[outputList];

			// Must run before the loop, which changes containerCache and cancelEnabled, so the
			// mask samples the same start position.
			if (generatorEnabled != null)
			{
				generatorEnabled.SearchConnection(buffer, 0, containerCache, cancelEnabled, outputList);
			}

			do
			{
				optionsHandle.RemoveStream(ref containerCache, ref cancelEnabled);

				containerCache += containerInitialized - r;
				cancelEnabled += dataInstance - s;

				red[0] = red[1] = red[2] = red[3] = 0x2000;

				int rowStart = cancelEnabled >> 8;
				int t = ((0xFF - (cancelEnabled & 0xff)) * lastName) >> 8;
				int red2 = 0;
				int columnStart = containerCache >> 8;
				int n = ((0xFF - (containerCache & 0xff)) * pathEnabled) >> 8;
				int tempRow = n;
				int column = columnStart;
				int row = rowStart;

				while (true)
				{
					int clampedRow = row;

					if (clampedRow < 0) clampedRow = 0;
					else if (clampedRow >= address) clampedRow = address - 1;

					int currentValue = cat[t];
					n = tempRow;

					while (true)
					{
						int clampedColumn = column;

						if (clampedColumn < 0) clampedColumn = 0;
						else if (clampedColumn >= lastGenerator) clampedColumn = lastGenerator - 1;

						// Byte offset of a pixel in a bottom-up image with cancelLength bytes per
						// pixel.
						bitmapLineIndex = ((address - clampedRow - 1) * lastGenerator
											+ clampedColumn) * cancelLength;

						int activeValue = (currentValue * cat[n] + 0x2000) >> colorAvailable;

						red[0] += messageCount[bitmapLineIndex] * activeValue;
						red[1] +=
							messageCount[bitmapLineIndex + 1] * activeValue;
						red[2] +=
							messageCount[bitmapLineIndex + 2] * activeValue;

						red[3] += messageCount[bitmapLineIndex + 3] * activeValue;

						red2 += activeValue;

						n += pathEnabled;

						if (n >= p)
						{
							break;
						}

						column++;
					}

					t += lastName;
					if (t >= p)
					{
						break;
					}

					column = columnStart;
					row++;
				}

				red[0] /= red2;
				red[1] /= red2;
				red[2] /= red2;
				red[3] /= red2;

				if (red[0] < 0) red[0] = 0;
				if (red[1] < 0) red[1] = 0;
				if (red[2] < 0) red[2] = 0;
				if (red[3] < 0) red[3] = 0;
				if (red[3] > 255) red[3] = 255;

				if (red[0] > 255) red[0] = 255;
				if (red[1] > 255) red[1] = 255;
				if (red[2] > 255) red[2] = 255;

				// Bytes 0, 1 and 2 become red, green and blue. Byte 3, scaled by opacity, becomes
				// alpha.
				versionCache[rootContainer] =
					((red[3] * urlDisposed + 255) >> 8 << 24) +
					(red[0] << 16) + (red[1] << 8) + (red[2]);

				rootContainer++;

				optionsHandle = TeltanexType.NavigateRegistry(optionsHandle);

				outputList--;
			}

			while (outputList > 0);

			// Keeps the colour bits and replaces alpha with the mask's low byte scaled by opacity.
			// k1 is the first index this call wrote.
			if (generatorEnabled != null)
			{
				for (int i = 0; i < buffer.Length; i++)
				{
					versionCache[k1 + i] =
						(versionCache[k1 + i] & 0x00FFFFFF) +
						(((buffer[i] & 255) * urlDisposed + 255) >> 8 << 24);
				}
			}
		}
	}


	/// <summary>
	/// Resamples 3-byte-per-pixel images, with alpha coming only from the opacity byte.
	/// </summary>
	internal class BookmarkQueue : PackageList
	{
		protected byte[] messageCount;
		protected int lastGenerator;
		protected int address;
		protected int colorAvailable = 14;

		internal BookmarkQueue(Content.PdfVisualImage versionCache, TeltanexType rootContainer, ToolbarScope containerCache, byte cancelEnabled)
			: base(versionCache, rootContainer, containerCache, cancelEnabled)
		{
			cancelLength = 3;

			lastGenerator = versionCache.Width;
			address = versionCache.Height;
			messageCount = (versionCache.ImageStream as Core.PdfImageStream).Strips[0];
		}

		internal override void SearchConnection(int[] versionCache, int rootContainer,
								int containerCache, int cancelEnabled, int outputList)
		{
			optionsHandle.EnableMenu(containerCache + timerHeader, cancelEnabled + propStoreEnabled, outputList);

			int[] multiplier = new int[3];
			int bitmapLineIndex = 0;

			int j = (int)activeCancel.SplitTextFile;
			int p = j << 8;
			int r = (j * optionsMap) >> 1;
			int s = (j * reasonHeader) >> 1;
			int l = (j * optionsMap + 255) >> 8;
			short[] cat = activeCancel.AttachDatabase;

			do
			{
				optionsHandle.RemoveStream(ref containerCache, ref cancelEnabled);

				containerCache += containerInitialized - r;
				cancelEnabled += dataInstance - s;

				multiplier[0] = multiplier[1] = multiplier[2] = 0x2000;

				int rowStart = cancelEnabled >> 8;
				int m = ((0xFF - (cancelEnabled & 0xff)) * lastName) >> 8;
				int red2 = 0;
				int columnStart = containerCache >> 8;
				int n = ((0xFF - (containerCache & 0xff)) * pathEnabled) >> 8;
				int tempRow = n;
				int column = columnStart;
				int row = rowStart;

				while (true)
				{
					int clampedRow = row;

					if (clampedRow < 0) clampedRow = 0;
					else if (clampedRow >= address) clampedRow = address - 1;

					int currentValue = cat[m];
					n = tempRow;

					while (true)
					{
						int clampedColumn = column;

						if (clampedColumn < 0) clampedColumn = 0;
						else if (clampedColumn >= lastGenerator) clampedColumn = lastGenerator - 1;

						bitmapLineIndex = ((address - clampedRow - 1) * lastGenerator
											+ clampedColumn) * cancelLength;
						int activeValue = (currentValue * cat[n] + 0x2000) >> colorAvailable;

						multiplier[0] += messageCount[bitmapLineIndex] * activeValue;
						multiplier[1] +=
							messageCount[bitmapLineIndex + 1] * activeValue;
						multiplier[2] +=
							messageCount[bitmapLineIndex + 2] * activeValue;

						red2 += activeValue;

						n += pathEnabled;

						if (n >= p)
						{
							break;
						}

						column++;
					}

					m += lastName;
					if (m >= p)
					{
						break;
					}

					column = columnStart;
					row++;
				}

				multiplier[0] /= red2;
				multiplier[1] /= red2;
				multiplier[2] /= red2;

				if (multiplier[0] < 0) multiplier[0] = 0;
				if (multiplier[1] < 0) multiplier[1] = 0;
				if (multiplier[2] < 0) multiplier[2] = 0;

				if (multiplier[0] > 255) multiplier[0] = 255;
				if (multiplier[1] > 255) multiplier[1] = 255;
				if (multiplier[2] > 255) multiplier[2] = 255;

				// Opacity 255 gives (65025 + 255) >> 8 = 255, and 128 gives 128.
				versionCache[rootContainer] = ((255 * urlDisposed + 255) >> 8 << 24) +
					(multiplier[0] << 16) + (multiplier[1] << 8) + (multiplier[2]);
				rootContainer++;

				optionsHandle = TeltanexType.NavigateRegistry(optionsHandle);

				outputList--;
			}

			while (outputList > 0);
		}
	}


	/// <summary>
	/// Base for the resamplers. It keeps the image, the transform handle, the opacity byte and the
	/// half-pixel offsets used by SearchConnection.
	/// </summary>
	internal class VectorToken
	{
		/// <summary>
		/// 0x100 is 1.0 in the 1/256 fixed point used for scales and positions.
		/// </summary>
		protected const int namePosition = 0x100;
		protected const int childSession = 8;
		protected const int optionsDisposed = 0xFF;
		protected TeltanexType optionsHandle;
		protected Content.PdfVisualImage fontCache;
		protected int containerInitialized;
		protected int dataInstance;
		protected double timerHeader;
		protected double propStoreEnabled;
		protected int cancelLength;
		protected byte urlDisposed;

		internal VectorToken(Content.PdfVisualImage versionCache, TeltanexType rootContainer, byte containerCache)
		{
			fontCache = versionCache;
			optionsHandle = rootContainer;

			urlDisposed = containerCache;

			timerHeader = propStoreEnabled = 0.5;

			// 128 is half a pixel in 1/256 units. SearchConnection adds it to the start of each
			// footprint.
			containerInitialized = dataInstance = namePosition >> 1;
		}

		internal TeltanexType IncreaseDeployment
		{
			get
			{
				return optionsHandle;
			}
			set
			{
				optionsHandle = value;
			}
		}

		internal Content.PdfVisualImage SearchAction
		{
			get
			{
				return fontCache;
			}
		}

		/// <summary>
		/// Base versions do nothing. The subclasses supply scaling and pixel output.
		/// </summary>
		internal virtual void BatchBuildTreeNode() { }

		internal virtual void SearchConnection(int[] versionCache, int rootContainer,
										int containerCache, int cancelEnabled, int outputList)
		{
		}
	}
}
