/*
 * Blends into a two-byte-per-pixel strip surface, gray then alpha, with each row its own byte
 * array. HideGroup converts one packed color, and HideTreeNode passes each scanline span to
 * variableCount.SaveOptions. DisconnectSolution converts a run of packed ints into the scratch
 * buffer. EnableNetwork copies rows from another surface of the same kind under an optional gray
 * mask. Both destination and source columns are shifted left by one, so x = 15 with Bounds.X1 = 10
 * becomes byte 10.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class PartitionSettings : DeviceSettings
	{
		private StoreCollection nodeDisposed;
		/// <summary>
		/// Scratch of 65536 gray and alpha pairs, so runs must not be longer than 65536 pixels.
		/// </summary>
		private byte[] rootVariable;
		private const int lockEnabled = 65536;

		internal PartitionSettings(StoreCollection nodeDisposed)
		{
			this.nodeDisposed = nodeDisposed;
			rootVariable = new byte[65536 << 1];
		}

		internal override int HideGroup(int nodeDisposed)
		{
			byte alpha = (byte)((nodeDisposed >> 24) & 255);
			byte red = (byte)((nodeDisposed >> 16) & 255);
			byte green = (byte)((nodeDisposed >> 8) & 255);
			byte blue = (byte)((nodeDisposed) & 255);
			// Truncated mean: red 10, green 10 and blue 11 give 31 / 3 = 10.
			byte gray = (byte)((red + green + blue) / 3);
			return (alpha << 8) | gray;
		}
		internal override void HideTreeNode(NetworkEventArgs nodeDisposed)
		{
			int sampleRow = nodeDisposed.ConnectActivator;

			int extentCount = nodeDisposed.SavePage();

			int x = 1;
			ControlDictionary layoutLoadOptions;
			byte[][] source = this.nodeDisposed.Bitmap;
			for (; x <= extentCount; x++)
			{
				layoutLoadOptions = nodeDisposed.lastTimer[x];

				variableCount.SaveOptions(source[sampleRow - this.nodeDisposed.Bounds.Y1], (layoutLoadOptions.nodeDisposed - this.nodeDisposed.Bounds.X1) << 1, layoutLoadOptions.rootVariable, nodeDisposed.generator, nodeDisposed.lineDisposed, layoutLoadOptions.lockEnabled);
			}
		}

		internal override void DisconnectSolution(int nodeDisposed, int rootVariable, int lockEnabled, int[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			byte alpha, red, green, blue;
			byte[][] source;
			for (int i = 0; i < lockEnabled; i++)
			{
				alpha = (byte)((nextLog[childGenerator + i] >> 24) & 0xff);
				red = (byte)((nextLog[childGenerator + i] >> 16) & 0xff);
				green = (byte)((nextLog[childGenerator + i] >> 8) & 0xff);
				blue = (byte)((nextLog[childGenerator + i]) & 0xff);

				this.rootVariable[2 * i] = (byte)((red + green + blue) / 3);
				this.rootVariable[2 * i + 1] = alpha;
			}
			source = this.nodeDisposed.Bitmap;
			// The scratch is filled from index 0, so 0 is passed as its start offset.
			this.variableCount.SaveOptions(source[rootVariable - this.nodeDisposed.Bounds.Y1], (nodeDisposed - this.nodeDisposed.Bounds.X1) << 1, lockEnabled, this.rootVariable, 0, variableCount, captionCache);
		}

		internal override void EnableNetwork(PdfRenderingSurface nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator, int variableCount, int captionCache, IMaskRenderingSurface firstFont, int logCollection)
		{
			byte[][] nextFont = (nodeDisposed as StoreCollection).Bitmap;
			int strideFontMask = rootVariable;
			int strideMask = 0;
			byte[][] baseFontMask;
			if (firstFont == null)
			{
				// Without a mask, one row of 255 as wide as the source is used and strideMask
				// stays 0, so every row reads it from the start; with a mask, row i is read from
				// column rootVariable.
				logCollection = 0;
				strideFontMask = 0;
				baseFontMask = new byte[1][];
				baseFontMask[0] = new byte[nodeDisposed.Width];
				for (int j = 0; j < baseFontMask[0].Length; j++)
				{
					baseFontMask[0][j] = 255;
				}

			}
			else
			{
				strideMask = 1;
				baseFontMask = (firstFont as PdfGray8StripRenderingSurface).Bitmap;
			}
			byte[][] source = this.nodeDisposed.Bitmap;
			for (int i = 0; i < childGenerator; i++)
			{
				this.variableCount.SaveOptions(source[i + captionCache - this.nodeDisposed.Bounds.Y1], (variableCount - this.nodeDisposed.Bounds.X1) << 1, nextLog, nextFont[i + lockEnabled - nodeDisposed.Bounds.Y1], rootVariable << 1, baseFontMask[i * strideMask], strideFontMask);
			}
		}
	}
}
