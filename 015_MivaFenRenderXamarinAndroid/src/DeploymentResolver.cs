/*
 * Renders spans of ARGB pixels from image samples with a separable kernel taken from nextWrapper.
 * Positions and kernel indices are fixed-point with 8 fractional bits. DeploymentResolver gets an
 * index per tap from BuildOptions and reads a four-byte colour entry from activeVariable.
 * StoreInfo reads four-byte pixels straight from the first strip, clamping at the edges, and can
 * take alpha from a second ControlProvider. WindowResolver supplies BuildOptions by unpacking 1-,
 * 2-, 4- or 8-bit samples.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DeploymentResolver : ToolbarAttribute
	{
		protected byte[] managerPosition;

		protected int childGenerator;

		protected int syncObjectDisposed;

		/// <summary>
		/// Colour table with four bytes per index, packed below as red, green, blue and alpha.
		/// </summary>
		protected byte[] activeVariable;

		/// <summary>
		/// Shift that rescales the product of two kernel values; 8192 (half of 1 &lt;&lt; 14) is
		/// added before it to round.
		/// </summary>
		protected int activeKeywords = 14;

		internal DeploymentResolver(MivaFen.Content.PdfVisualImage lockID, OutlineService pathHeader, ContextScope lastUri, byte[] nextSyncObject, byte propStoreInitialized)
			: base(lockID, pathHeader, lastUri, propStoreInitialized)
		{
			queryPosition = 1;
			activeVariable = nextSyncObject;
			childGenerator = lockID.Width;
			syncObjectDisposed = lockID.Height;
			managerPosition = ((MivaFen.Core.PdfImageStream)lockID.ImageStream).Strips[0];
		}

		/// <summary>
		/// Returns the colour-table index at a column and a bottom-up row; the base returns 0, so
		/// every tap reads the first entry unless a subclass overrides it.
		/// </summary>
		internal virtual int BuildOptions(int lockID, int pathHeader)
		{
			return 0;
		}

		internal virtual void ClearEditor(int lockID, int pathHeader, int lastUri, int nextSyncObject, byte[] propStoreInitialized)
		{
		}

		/// <summary>
		/// Each pass reads the next source position, shifts it back by half the kernel footprint
		/// and accumulates weighted colour entries over the window. It then writes one pixel to
		/// lockID[pathHeader] and advances the position streams.
		/// </summary>
		internal override void JoinAssistant(int[] lockID, int pathHeader, int lastUri, int nextSyncObject, int propStoreInitialized)
		{
			userDataCache.ExitAspect((double)(lastUri + propStore), (double)(nextSyncObject + timerHeader), propStoreInitialized);
			int[] color = new int[4];
			int sampleIndex = 0;
			int radius = (int)nextWrapper.SplitVector;
			int kernelLimit = radius << 8;
			// Subtracted from each source position below, moving the kernel window back by half
			// the radius scaled by userDataHeader.
			int offsetX = (radius * userDataHeader) >> 1;
			int offsetY = (radius * lastQuery) >> 1;
			short[] kernel = nextWrapper.SplitToolbar;
			do
			{
				userDataCache.LoadDrive(ref lastUri, ref nextSyncObject);
				lastUri += firstWrapper - offsetX;
				nextSyncObject += queryInitialized - offsetY;
				// Starting each channel at 8192 acts as a rounding term when the weights total
				// about 1 << 14.
				color[0] = (color[1] = (color[2] = (color[3] = 8192)));
				int sourceRow = nextSyncObject >> 8;
				// The kernel index starts from the complement of the fraction: with fraction 0,
				// versionHandle 256 and radius 2, kernelY takes 255 then 511 and stops at 767 >=
				// 512, giving two taps.
				int kernelY = ((255 - (nextSyncObject & 0xFF)) * versionHandle) >> 8;
				int weightSum = 0;
				int sourceColumn = lastUri >> 8;
				int kernelX = ((255 - (lastUri & 0xFF)) * caption) >> 8;
				int kernelStartX = kernelX;
				// The row is flipped because the image is stored bottom-up.
				sampleIndex = BuildOptions(sourceColumn, syncObjectDisposed - sourceRow - 1);
				int column = sourceColumn;
				int row = sourceRow;
				while (true)
				{
					int weightY = kernel[kernelY];
					kernelX = kernelStartX;
					while (true)
					{
						int weight = (weightY * kernel[kernelX] + 8192) >> activeKeywords;
						color[0] += activeVariable[sampleIndex * 4] * weight;
						color[1] += activeVariable[sampleIndex * 4 + 1] * weight;
						color[2] += activeVariable[sampleIndex * 4 + 2] * weight;
						color[3] += activeVariable[sampleIndex * 4 + 3] * weight;
						weightSum += weight;
						kernelX += caption;
						if (kernelX >= kernelLimit)
						{
							break;
						}
						column++;
						sampleIndex = BuildOptions(column, syncObjectDisposed - row - 1);
					}
					kernelY += versionHandle;
					if (kernelY >= kernelLimit)
					{
						break;
					}
					column = sourceColumn;
					row++;
					sampleIndex = BuildOptions(column, syncObjectDisposed - row - 1);
				}
				// weightSum must be nonzero here or the integer division throws.
				color[0] /= weightSum;
				color[1] /= weightSum;
				color[2] /= weightSum;
				color[3] /= weightSum;
				if (color[0] < 0)
				{
					color[0] = 0;
				}
				if (color[1] < 0)
				{
					color[1] = 0;
				}
				if (color[2] < 0)
				{
					color[2] = 0;
				}
				if (color[3] < 0)
				{
					color[3] = 0;
				}
				if (color[3] > 255)
				{
					color[3] = 255;
				}
				// Alpha is scaled by logToken after clamping: 255 with logToken 128 gives
				// (32640+255)>>8 = 128.
				color[3] = (color[3] * logToken + 255) >> 8;
				if (color[0] > 255)
				{
					color[0] = 255;
				}
				if (color[1] > 255)
				{
					color[1] = 255;
				}
				if (color[2] > 255)
				{
					color[2] = 255;
				}
				lockID[pathHeader] = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
				pathHeader++;
				userDataCache = OutlineService.SortBuilder(userDataCache);
				propStoreInitialized--;
			}
			while (propStoreInitialized > 0);
		}
	}
	/// <summary>
	/// Samples four-byte pixels directly instead of through a colour table, clamping every tap so
	/// the kernel can reach past the image edges.
	/// </summary>
	internal class StoreInfo : ToolbarAttribute
	{
		/// <summary>
		/// Optional renderer whose output supplies the alpha channel; when null, the filtered alpha
		/// is kept.
		/// </summary>
		private ControlProvider reasonCollection;

		protected byte[] managerPosition;

		protected int childGenerator;

		protected int syncObjectDisposed;

		protected int activeKeywords = 14;

		internal StoreInfo(MivaFen.Content.PdfVisualImage lockID, OutlineService pathHeader, ContextScope lastUri, byte nextSyncObject, ControlProvider propStoreInitialized)
			: base(lockID, pathHeader, lastUri, nextSyncObject)
		{
			queryPosition = 4;
			childGenerator = lockID.Width;
			syncObjectDisposed = lockID.Height;
			reasonCollection = propStoreInitialized;
			managerPosition = ((MivaFen.Core.PdfImageStream)lockID.ImageStream).Strips[0];
		}

		internal override void JoinAssistant(int[] lockID, int pathHeader, int lastUri, int nextSyncObject, int propStoreInitialized)
		{
			userDataCache.ExitAspect((double)(lastUri + propStore), (double)(nextSyncObject + timerHeader), propStoreInitialized);
			int[] color = new int[4];
			int sampleIndex = 0;
			// Saved because pathHeader advances with each written pixel, and the alpha pass must
			// revisit the span from its start.
			int startIndex = pathHeader;
			int radius = (int)nextWrapper.SplitVector;
			int kernelLimit = radius << 8;
			int offsetX = (radius * userDataHeader) >> 1;
			int offsetY = (radius * lastQuery) >> 1;
			short[] kernel = nextWrapper.SplitToolbar;
			// Sized before the loop decrements the count, so it covers the whole span.
			int[] alpha = new int[propStoreInitialized];
			if (reasonCollection != null)
			{
				// Renders the same span into alpha first; only the low 8 bits of each value are
				// used below.
				reasonCollection.JoinAssistant(alpha, 0, lastUri, nextSyncObject, propStoreInitialized);
			}
			do
			{
				userDataCache.LoadDrive(ref lastUri, ref nextSyncObject);
				lastUri += firstWrapper - offsetX;
				nextSyncObject += queryInitialized - offsetY;
				color[0] = (color[1] = (color[2] = (color[3] = 8192)));
				int sourceRow = nextSyncObject >> 8;
				int kernelY = ((255 - (nextSyncObject & 0xFF)) * versionHandle) >> 8;
				int weightSum = 0;
				int sourceColumn = lastUri >> 8;
				int kernelX = ((255 - (lastUri & 0xFF)) * caption) >> 8;
				int kernelStartX = kernelX;
				int column = sourceColumn;
				int row = sourceRow;
				int clampedColumn = column;
				int clampedRow = row;
				while (true)
				{
					clampedRow = row;
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else if (clampedRow >= syncObjectDisposed)
					{
						clampedRow = syncObjectDisposed - 1;
					}
					int weightY = kernel[kernelY];
					kernelX = kernelStartX;
					while (true)
					{
						clampedColumn = column;
						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else if (clampedColumn >= childGenerator)
						{
							clampedColumn = childGenerator - 1;
						}
						sampleIndex = ((syncObjectDisposed - clampedRow - 1) * childGenerator + clampedColumn) * queryPosition;
						int weight = (weightY * kernel[kernelX] + 8192) >> activeKeywords;
						color[0] += managerPosition[sampleIndex] * weight;
						color[1] += managerPosition[sampleIndex + 1] * weight;
						color[2] += managerPosition[sampleIndex + 2] * weight;
						color[3] += managerPosition[sampleIndex + 3] * weight;
						weightSum += weight;
						kernelX += caption;
						if (kernelX >= kernelLimit)
						{
							break;
						}
						column++;
					}
					kernelY += versionHandle;
					if (kernelY >= kernelLimit)
					{
						break;
					}
					column = sourceColumn;
					row++;
				}
				color[0] /= weightSum;
				color[1] /= weightSum;
				color[2] /= weightSum;
				color[3] /= weightSum;
				if (color[0] < 0)
				{
					color[0] = 0;
				}
				if (color[1] < 0)
				{
					color[1] = 0;
				}
				if (color[2] < 0)
				{
					color[2] = 0;
				}
				if (color[3] < 0)
				{
					color[3] = 0;
				}
				if (color[3] > 255)
				{
					color[3] = 255;
				}
				if (color[0] > 255)
				{
					color[0] = 255;
				}
				if (color[1] > 255)
				{
					color[1] = 255;
				}
				if (color[2] > 255)
				{
					color[2] = 255;
				}
				lockID[pathHeader] = (((color[3] * logToken + 255) >> 8) << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
				pathHeader++;
				userDataCache = OutlineService.SortBuilder(userDataCache);
				propStoreInitialized--;
			}
			while (propStoreInitialized > 0);
			if (reasonCollection != null)
			{
				for (int index = 0; index < alpha.Length; index++)
				{
					// Keeps the low 24 bits and replaces the top byte with the mask value scaled
					// by logToken, as for the filtered alpha.
					lockID[startIndex + index] = (lockID[startIndex + index] & 0xFFFFFF) + (((alpha[index] & 0xFF) * logToken + 255) >> 8 << 24);
				}
			}
		}
	}
	/// <summary>
	/// Reads single samples from packed rows of BitsPerComponent bits, taking the high bits of each
	/// byte first.
	/// </summary>
	internal class WindowResolver : DockingPaneOptions
	{
		/// <summary>
		/// Sample mask; pathHeader holds samples per byte, lastUri bytes per row and
		/// propStoreInitialized bits per sample.
		/// </summary>
		private int lockID;

		private int pathHeader;

		private int lastUri;

		private int propStoreInitialized;

		internal WindowResolver(MivaFen.Content.PdfVisualImage lockID, OutlineService pathHeader, byte[] lastUri, byte nextSyncObject)
			: base(lockID, pathHeader, lastUri, nextSyncObject)
		{
			queryPosition = 1;
			propStoreInitialized = lockID.BitsPerComponent;
			this.pathHeader = 8 / propStoreInitialized;
			// Rows are padded to whole bytes: 1-bit samples with width 10 give (10+7)/8 = 2 bytes
			// per row and mask 1.
			switch (propStoreInitialized)
			{
			case 1:
				this.lockID = 1;
				this.lastUri = (lockID.Width + 7) / 8;
				break;
			case 2:
				this.lockID = 3;
				this.lastUri = (lockID.Width + 3) / 4;
				break;
			case 4:
				this.lockID = 15;
				this.lastUri = (lockID.Width + 1) / 2;
				break;
			default:
				this.lockID = 255;
				this.lastUri = lockID.Width;
				break;
			}
		}

		/// <summary>
		/// For 2-bit samples at column 5 there are 4 per byte, so it reads byte 1 of the row at
		/// position 1. The shift is (4-1-1)*2 = 4, and masking with 3 returns bits 5 and 4.
		/// </summary>
		internal override int BuildOptions(int lockID, int pathHeader)
		{
			byte[] data = ((MivaFen.Core.PdfImageStream)firstPath.ImageStream).Strips[0];
			int byteIndex = pathHeader * lastUri + lockID / this.pathHeader;
			int sampleInByte = lockID % this.pathHeader;
			int shift = (this.pathHeader - 1 - sampleInByte) * propStoreInitialized;
			return (data[byteIndex] >> shift) & this.lockID;
		}
	}
}
