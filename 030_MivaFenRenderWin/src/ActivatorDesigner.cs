/*
 * Blends into a single byte array surface that stores four bytes per pixel, row after row, through
 * variableCount.NavigateComponent. HideTreeNode blends the spans of one scanline.
 * DisconnectSolution splits a run of packed ints into the scratch buffer before blending it.
 * EnableNetwork blends rows copied from another surface of the same kind under an optional gray
 * mask. Every destination offset is ((y - Bounds.Y1) * Width + (x - Bounds.X1)) << 2, so page
 * coordinates are moved into the surface's own bounds.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class ActivatorDesigner : DeviceSettings
	{
		private PdfByteRenderingSurface nodeDisposed;
		/// <summary>
		/// Scratch buffer of 32768 four-byte pixels, so a run passed to DisconnectSolution must not
		/// be longer than 32768 pixels.
		/// </summary>
		private byte[] rootVariable;
		private const int lockEnabled = 32768;

		internal ActivatorDesigner(PdfByteRenderingSurface nodeDisposed)
		{
			this.nodeDisposed = nodeDisposed;
			rootVariable = new byte[32768 << 2];
		}
		internal override void HideTreeNode(NetworkEventArgs nodeDisposed)
		{
			int sampleRow = nodeDisposed.ConnectActivator;

			int extentCount = nodeDisposed.SavePage();

			for (int x = 1; x <= extentCount; x++)
			{
				ControlDictionary layoutLoadOptions = nodeDisposed.lastTimer[x];

				// Example: with Bounds.X1 = 10, Bounds.Y1 = 20 and Width = 100, a span starting at
				// x = 15 on row 22 gives (2 * 100 + 5) << 2 = 820.
				variableCount.NavigateComponent(this.nodeDisposed.Bitmap, ((sampleRow - this.nodeDisposed.Bounds.Y1) * this.nodeDisposed.Width + (layoutLoadOptions.nodeDisposed - this.nodeDisposed.Bounds.X1)) << 2, layoutLoadOptions.rootVariable, nodeDisposed.generator, nodeDisposed.lineDisposed, layoutLoadOptions.lockEnabled);
			}
		}

		internal override void DisconnectSolution(int nodeDisposed, int rootVariable, int lockEnabled, int[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			// Byte 3 of each scratch pixel gets the top byte of the int, and bytes 0 to 2 get the
			// next three, so 0x80C86400 becomes 0xC8, 0x64, 0x00, 0x80.
			for (int i = 0; i < lockEnabled; i++)
			{
				int temp = nextLog[childGenerator + i];
				this.rootVariable[4 * i + 3] = (byte)((temp >> 24) & 0xff);
				this.rootVariable[4 * i + 0] = (byte)((temp >> 16) & 0xff);
				this.rootVariable[4 * i + 1] = (byte)((temp >> 8) & 0xff);
				this.rootVariable[4 * i + 2] = (byte)((temp) & 0xff);
			}
			this.variableCount.NavigateComponent(this.nodeDisposed.Bitmap, ((rootVariable - this.nodeDisposed.Bounds.Y1) * this.nodeDisposed.Width + (nodeDisposed - this.nodeDisposed.Bounds.X1)) << 2, lockEnabled, this.rootVariable, childGenerator << 2, variableCount, captionCache);
		}

		internal override void EnableNetwork(PdfRenderingSurface nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator, int variableCount, int captionCache, IMaskRenderingSurface firstFont, int logCollection)
		{
			byte[] nextFont = (nodeDisposed as PdfByteRenderingSurface).Bitmap;
			int strideFontMask = rootVariable;
			int strideMask = nodeDisposed.Width;
			byte[] baseFontMask;
			// Without a mask, a row of 255 as wide as the source is used and both offsets are
			// zeroed, so every row reads that same row; with a mask, row i starts at i * Width +
			// rootVariable.
			if (firstFont == null)
			{
				logCollection = 0;
				strideFontMask = 0;
				strideMask = 0;
				baseFontMask = new byte[nodeDisposed.Width];
				for (int i = 0; i < baseFontMask.Length; i++)
				{
					baseFontMask[i] = 255;
				}
			}
			else
			{
				baseFontMask = (firstFont as PdfGray8RenderingSurface).Bitmap;
			}
			for (int i = 0; i < childGenerator; i++)
			{
				this.variableCount.NavigateComponent(this.nodeDisposed.Bitmap, ((i + captionCache - this.nodeDisposed.Bounds.Y1) * this.nodeDisposed.Width + (variableCount - this.nodeDisposed.Bounds.X1)) << 2, nextLog, nextFont, ((i + lockEnabled - nodeDisposed.Bounds.Y1) * nodeDisposed.Width + rootVariable) << 2, baseFontMask, i * strideMask + strideFontMask);
			}
		}
	}
}
