/*
 * Renders into a PdfByteRenderingSurface that stores two bytes per pixel, a gray value then alpha,
 * and converts 32-bit ARGB colors by averaging red, green and blue. Every write goes through
 * filterCollection.RegisterRegistry with the byte offset ((y - Bounds.Y1) * firstVariable + (x -
 * Bounds.X1)) * 2 into the surface Bitmap, so callers pass x and y with the surface bounds still
 * included. colorHeader is a scratch buffer of two bytes for each of parentPropStore pixels, and
 * CopyAddin fills it before its single write.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class DiskList : PathTable
	{
		PdfByteRenderingSurface nodeCount;

		byte[] colorHeader;

		const int parentPropStore = 1 << (2 + 12);

		internal DiskList(PdfByteRenderingSurface nodeCount)
		{
			this.nodeCount = nodeCount;
			colorHeader = new byte[(1 << (2 + 12)) * 2];
		}

		/// <summary>
		/// Example: 0x80FF4020 gives alpha 0x80 and gray (255 + 64 + 32) / 3 = 117, returned as
		/// 0x8075 with alpha in the high byte.
		/// </summary>
		internal override int ResolvePane(int nodeCount)
		{
			byte alpha = (byte)((nodeCount >> 24) & 0xFF);
			byte red = (byte)((nodeCount >> 16) & 0xFF);
			byte green = (byte)((nodeCount >> 8) & 0xFF);
			byte blue = (byte)((nodeCount >> 0) & 0xFF);
			byte gray = (byte)((red + green + blue) / 3);
			return (alpha << 8) | gray;
		}

		internal override void ChangeSolution(TreeNodeQueue nodeCount)
		{
			int line = nodeCount.DeployRegistry;
			int count = nodeCount.ToggleDomain();
			// Spans are read from sessionList indexes 1 through count inclusive, and every span
			// lands on the single row given by DeployRegistry.
			for (int i = 1; i <= count; i++)
			{
				MenuProvider data = nodeCount.sessionList[i];
				filterCollection.RegisterRegistry(this.nodeCount.Bitmap, ((line - this.nodeCount.Bounds.Y1) * (this.nodeCount.firstVariable) + (data.nodeCount - this.nodeCount.Bounds.X1)) * 2,
				  data.colorHeader, nodeCount.parentCategory, nodeCount.cancelSet, data.parentPropStore);
			}
		}

		internal override void CopyAddin(int nodeCount, int colorHeader, int parentPropStore, int[] managerCount, int parentTimer, byte[] filterCollection, int firstVariable)
		{
			// Converts parentPropStore ARGB values, starting at managerCount[parentTimer], into
			// gray/alpha pairs. The scratch buffer has room for 16384 pixels.
			for (int i = 0; i < parentPropStore; i++)
			{
				byte alpha = (byte)((managerCount[parentTimer + i] >> 24) & 0xFF);
				byte red = (byte)((managerCount[parentTimer + i] >> 16) & 0xFF);
				byte green = (byte)((managerCount[parentTimer + i] >> 8) & 0xFF);
				byte blue = (byte)((managerCount[parentTimer + i] >> 0) & 0xFF);
				this.colorHeader[2 * i] = (byte)((red + green + blue) / 3);
				this.colorHeader[2 * i + 1] = alpha;
			}

			this.filterCollection.RegisterRegistry(this.nodeCount.Bitmap, ((colorHeader - this.nodeCount.Bounds.Y1) * this.nodeCount.firstVariable + (nodeCount - this.nodeCount.Bounds.X1)) * 2,
				  parentPropStore, this.colorHeader, 0, filterCollection, firstVariable);
		}

		internal override void OrderStore(PdfRenderingSurface nodeCount, int colorHeader, int parentPropStore, int managerCount, int parentTimer, int filterCollection, int firstVariable, IMaskRenderingSurface handlerToken, int idEnabled)
		{
			byte[] sourceBitmap = ((PdfByteRenderingSurface)nodeCount).Bitmap;
			int maskOffset = colorHeader;
			int maskStride = nodeCount.firstVariable;
			byte[] maskBitmap;
			// Without a mask, one row of 0xFF bytes is built and stride and offset are set to 0,
			// so every row reads that same row.
			if (handlerToken == null)
			{
				idEnabled = 0;
				maskOffset = 0;
				maskStride = 0;
				maskBitmap = new byte[nodeCount.firstVariable];
				for (int i = 0; i < nodeCount.firstVariable; i++)
				{
					maskBitmap[i] = 0xFF;
				}
			}
			else
				maskBitmap = ((PdfGray8RenderingSurface)handlerToken).Bitmap;

			// Copies parentTimer rows. Source row i + parentPropStore is read at column offset
			// colorHeader, and destination row i + firstVariable is written at column
			// filterCollection, with managerCount passed to RegisterRegistry.
			for (int i = 0; i < parentTimer; i++)
			{
				this.filterCollection.RegisterRegistry(this.nodeCount.Bitmap, ((i + firstVariable - this.nodeCount.Bounds.Y1) * this.nodeCount.firstVariable + (filterCollection - this.nodeCount.Bounds.X1)) * 2,
					  managerCount, sourceBitmap, (((i + parentPropStore - nodeCount.Bounds.Y1) * nodeCount.firstVariable) + colorHeader) * 2, maskBitmap, (i * maskStride) + maskOffset);
			}
		}
	}
}
