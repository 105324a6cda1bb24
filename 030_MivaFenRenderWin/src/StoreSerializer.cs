/*
 * Same conversion and row forwarding as DirectoryHelper, but the target is a
 * PdfGray8StripRenderingSurface and the work goes to filterCollection.ProcessConfig. Destination
 * columns are passed as plain pixel offsets (x - Bounds.X1) without doubling, while source data
 * stays two bytes per pixel: the scratch buffer holds gray then alpha, and OrderStore reads
 * NodeList rows from byte dx * 2.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
	/// <summary>
    /// Helper class for storing colors in 16 bit format (gray8 + alpha).
	/// </summary>
    internal class StoreSerializer : PathTable
    {
		private PdfGray8StripRenderingSurface surface;
		private byte[] data;
		private const int MaxPixelCount = 65536;

		internal StoreSerializer(PdfGray8StripRenderingSurface prs)
		{
			this.surface = prs;
			this.data = new byte[MaxPixelCount * 2];
		}

		/// <summary>
		/// Packs alpha above the integer mean of r, g and b; 0xFF336699 gives gray (51+102+153)/3 =
		/// 102, result 0xFF66.
		/// </summary>
		internal override int ResolvePane(int color)
		{
			//ARGB
			byte a = (byte)((color >> 24) & 0xff);
			byte r = (byte)((color >> 16) & 0xff);
			byte g = (byte)((color >> 8) & 0xff);
			byte b = (byte)((color >> 0) & 0xff);
			byte gra = (byte)((r + g + b) / 3);
			return (a << 8) | gra;
		}

		internal override void ChangeSolution(TreeNodeQueue command)
		{
			int y = command.DeployRegistry;
			int count = command.ToggleDomain();
			// Loops from index 1 to count inclusive, leaving sessionList[0] unread.
			for (int i = 1; i <= count; i++)
			{
				MenuProvider ptg = command.sessionList[i];
				filterCollection.ProcessConfig(this.surface.Bitmap[y - this.surface.Bounds.Y1], ptg.nodeCount - this.surface.Bounds.X1, ptg.colorHeader, command.parentCategory, command.cancelSet, ptg.parentPropStore);
			}
		}

		internal override void CopyAddin(int x, int y, int count, int[] colors, int offset, byte[] bitmap, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				byte a = (byte)((colors[offset + i] >> 24) & 0xff);
				byte r = (byte)((colors[offset + i] >> 16) & 0xff);
				byte g = (byte)((colors[offset + i] >> 8) & 0xff);
				byte b = (byte)((colors[offset + i] >> 0) & 0xff);
				// Pixel i fills data[2i] and data[2i+1], so the source start below is 0.
				this.data[2 * i] = (byte)((r + g + b) / 3);
				this.data[2 * i + 1] = a;
			}
			byte[][] dest = this.surface.Bitmap;
			this.filterCollection.ProcessConfig(dest[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.data, 0, bitmap, maskOffset);
		}

		internal override void OrderStore(PdfRenderingSurface pre, int dx, int dy, int w, int rowoffset, int pixeloffset, int destY, IMaskRenderingSurface mask, int maskRowOffset)
		{
			byte[][] src = (pre as NodeList).Bitmap;
			int si = dx;
			int maskbpp = 0;
			byte[][] smask;
			// With no mask, a single 255 row of pre.firstVariable bytes serves every y because
			// maskbpp is 0, and it is read from 0 instead of dx.
			if (mask == null)
			{
				maskRowOffset = 0;
				si = 0;
				smask = new byte[1][];
				smask[0] = new byte[pre.firstVariable];
				for (int i = 0; i < pre.firstVariable; i++)
					smask[0][i] = 255;
			}
			else
			{
				maskbpp = 1;
				smask = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			byte[][] dest = this.surface.Bitmap;
			for (int y = 0; y < rowoffset; y++)
			{
				this.filterCollection.ProcessConfig(dest[y + destY - this.surface.Bounds.Y1], pixeloffset - this.surface.Bounds.X1, w, src[y + dy - pre.Bounds.Y1], dx * 2, smask[y * maskbpp], si);
			}
		}
	}
}
