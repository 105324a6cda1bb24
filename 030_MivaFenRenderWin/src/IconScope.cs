/*
 * Samples a 32-bit image, with captionHandle set to 4 bytes per pixel, into an int array of ARGB
 * colors, one per destination pixel. SelectDeployment starts optionsSet at the span's offset
 * position. For each pixel it reads a fixed-point source coordinate, clamps it into the bitmap and
 * advances optionsSet with TreeNodeSite.OrderStore.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	internal class IconScope : DiskSet
	{
		internal IconScope(PdfVisualImage nodeCount, TreeNodeSite colorHeader, byte parentPropStore)
			: base(nodeCount, colorHeader, parentPropStore)
		{
			captionHandle = 32 / 8;
		}

		internal override void SelectDeployment(int[] nodeCount, int colorHeader, int parentPropStore, int managerCount, int parentTimer)
		{
			optionsSet.ChangeSolution(parentPropStore + propStoreHandle, managerCount + keywordsCount, parentTimer);
			byte[] bitmapBytes = ((PdfImageStream)activeLog.ImageStream).Strips[0];
			int bitmapWidth = activeLog.Width;
			int bitmapHeight = activeLog.Height;
			int bitmapOffset;

			// Being a do-while, this writes one pixel even when parentTimer is 0.
			do
			{
				int x = 0;
				int y = 0;
				optionsSet.ResolvePane(ref x, ref y);
				// Coordinates carry 8 fractional bits, so x = 0x0350 gives column 3.
				int u = x >> 8;
				int v = y >> 8;
				// CLAMPING
				if (u < 0)
					u = 0;
				if (u >= bitmapWidth)
					u = bitmapWidth - 1;
				if (v < 0)
					v = 0;
				if (v >= bitmapHeight)
					v = bitmapHeight - 1;
				// Rows are stored bottom-up, and bytes 3, 0, 1, 2 become alpha, red, green, blue.
				bitmapOffset = ((bitmapHeight - v - 1) * bitmapWidth + u) * captionHandle;
				nodeCount[colorHeader] = ((bitmapBytes[bitmapOffset + 3] << 24) + (bitmapBytes[bitmapOffset + 0] << 16) +
				(bitmapBytes[bitmapOffset + 1] << 8) + bitmapBytes[bitmapOffset + 2]);
				colorHeader++;
				optionsSet = TreeNodeSite.OrderStore(optionsSet);
				parentTimer--;
			} while (parentTimer > 0);
		}
	}
}
