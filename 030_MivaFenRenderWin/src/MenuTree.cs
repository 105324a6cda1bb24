/*
 * Blends into a strip surface with three bytes per pixel, where each row is its own byte array.
 * HideTreeNode passes the spans of a scanline to variableCount.BuildProcess. DisconnectSolution
 * first splits packed ints into four-byte pixels in the scratch buffer. EnableNetwork copies rows
 * of a four-byte source under an optional gray mask. Destination columns are multiplied by 3, so a
 * span at x = 15 with Bounds.X1 = 10 starts at byte 15.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class MenuTree : DeviceSettings
	{
		private PdfStripRenderingSurface<byte> nodeDisposed;
		/// <summary>
		/// Scratch of 65536 four-byte pixels, so runs must not be longer than 65536 pixels.
		/// </summary>
		private byte[] rootVariable;
		private const int lockEnabled = 65536;

		internal MenuTree(PdfStripRenderingSurface<byte> nodeDisposed)
		{
			this.nodeDisposed = nodeDisposed;
			rootVariable = new byte[65536 << 2];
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

				variableCount.BuildProcess(source[sampleRow - this.nodeDisposed.Bounds.Y1], (layoutLoadOptions.nodeDisposed - this.nodeDisposed.Bounds.X1) * 3, layoutLoadOptions.rootVariable, nodeDisposed.generator, nodeDisposed.lineDisposed, layoutLoadOptions.lockEnabled);
			}
		}

		/// <summary>
		/// Source is unpacked from index 0 to 4 bytes per pixel with alpha last, while
		/// the destination offset scales by 3.
		/// </summary>
		internal override void DisconnectSolution(int nodeDisposed, int rootVariable, int lockEnabled, int[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			for (int i = 0; i < lockEnabled; i++)
			{
				int temp = nextLog[childGenerator + i];
				this.rootVariable[4 * i + 3] = (byte)((temp >> 24) & 0xff);
				this.rootVariable[4 * i + 0] = (byte)((temp >> 16) & 0xff);
				this.rootVariable[4 * i + 1] = (byte)((temp >> 8) & 0xff);
				this.rootVariable[4 * i + 2] = (byte)((temp) & 0xff);
			}
			byte[][] source = this.nodeDisposed.Bitmap;
			this.variableCount.BuildProcess(source[rootVariable - this.nodeDisposed.Bounds.Y1], (nodeDisposed - this.nodeDisposed.Bounds.X1) * 3, lockEnabled, this.rootVariable, 0, variableCount, captionCache);
		}

		internal override void EnableNetwork(PdfRenderingSurface nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator, int variableCount, int captionCache, IMaskRenderingSurface firstFont, int logCollection)
		{
			byte[][] nextFont = (nodeDisposed as PdfStripRenderingSurface<byte>).Bitmap;
			int strideFontMask = rootVariable;
			int strideMask = 0;
			byte[][] baseFontMask;
			// Without a mask, one row of 255 as wide as the source is built and strideMask stays
			// 0, so every row reads it from offset 0.
			if (firstFont == null)
			{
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
				// The source offset rootVariable << 2 counts four bytes per source pixel, while
				// the destination offset counts three.
				this.variableCount.BuildProcess(source[i + captionCache - this.nodeDisposed.Bounds.Y1], (variableCount - this.nodeDisposed.Bounds.X1) * 3, nextLog, nextFont[i + lockEnabled - nodeDisposed.Bounds.Y1], rootVariable << 2, baseFontMask[i * strideMask], strideFontMask);
			}
		}
	}
}
