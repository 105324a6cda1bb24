/*
 * Blends into a strip surface that stores one int per pixel, with each row its own array.
 * HideTreeNode passes each scanline span to variableCount.NavigateComponent. DisconnectSolution
 * passes its packed ints straight through, with no scratch buffer. EnableNetwork copies rows from
 * another int strip surface under an optional gray mask. Offsets count whole pixels, so only
 * Bounds are subtracted.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class ToolbarToken : DeviceSettings
	{
		private PdfStripRenderingSurface<int> nodeDisposed;
		internal ToolbarToken(PdfStripRenderingSurface<int> nodeDisposed)
		{
			this.nodeDisposed = nodeDisposed;
		}
		internal override void HideTreeNode(NetworkEventArgs nodeDisposed)
		{
			int sampleRow = nodeDisposed.ConnectActivator;

			int extentCount = nodeDisposed.SavePage();

			int x = 1;
			ControlDictionary layoutLoadOptions;
			for (; x <= extentCount; x++)
			{
				layoutLoadOptions = nodeDisposed.lastTimer[x];

				variableCount.NavigateComponent(this.nodeDisposed.Bitmap[sampleRow - this.nodeDisposed.Bounds.Y1], layoutLoadOptions.nodeDisposed - this.nodeDisposed.Bounds.X1, layoutLoadOptions.rootVariable, nodeDisposed.generator, nodeDisposed.lineDisposed, layoutLoadOptions.lockEnabled);
			}
		}

		internal override void DisconnectSolution(int nodeDisposed, int rootVariable, int lockEnabled, int[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			// The run starts at childGenerator in nextLog and is not unpacked, because destination
			// and source both hold one int per pixel.
			this.variableCount.NavigateComponent(this.nodeDisposed.Bitmap[rootVariable - this.nodeDisposed.Bounds.Y1], nodeDisposed - this.nodeDisposed.Bounds.X1, lockEnabled, nextLog, childGenerator, variableCount, captionCache);
		}

		internal override void EnableNetwork(PdfRenderingSurface nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator, int variableCount, int captionCache, IMaskRenderingSurface firstFont, int logCollection)
		{
			int[][] nextFont = (nodeDisposed as PdfStripRenderingSurface<int>).Bitmap;
			int strideFontMask = rootVariable;
			int strideMask = 0;
			byte[][] baseFontMask;
			// Without a mask, one row of 255 is built and strideMask stays 0, so every row reads
			// it from offset 0; with a mask, row i is read from column rootVariable.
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
			for (int i = 0; i < childGenerator; i++)
			{
				this.variableCount.NavigateComponent(this.nodeDisposed.Bitmap[i + captionCache - this.nodeDisposed.Bounds.Y1], variableCount - this.nodeDisposed.Bounds.X1, nextLog, nextFont[i + lockEnabled - nodeDisposed.Bounds.Y1], rootVariable, baseFontMask[i * strideMask], strideFontMask);
			}
		}
	}
}
