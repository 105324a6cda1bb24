/*
 * Writes gray-plus-alpha pixels into a NodeList surface whose rows hold two bytes per pixel, so
 * destination columns are doubled after subtracting Bounds.X1 and rows are taken relative to
 * Bounds.Y1. ARGB ints become an averaged gray byte followed by alpha. Each method hands a
 * destination row, a byte offset and source data to filterCollection.RegisterRegistry.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	/// <summary>
    /// Helper class for storing colors in 16 bit format (gray8 + alpha).
	/// </summary>
	internal class DirectoryHelper : PathTable
    {
		private NodeList surface;
		/// <summary>
		/// Scratch row reused by each CopyAddin call, two bytes per pixel.
		/// </summary>
		private byte[] data;
		private const int MaxPixelCount = 65536;

        internal DirectoryHelper(NodeList surface)
		{
			this.surface = surface;
			this.data = new byte[MaxPixelCount * 2];

		}

		/// <summary>
		/// Example: 0x80FF0000 gives alpha 0x80 and gray (255+0+0)/3 = 85, returning 0x8055.
		/// </summary>
		internal override int ResolvePane(int color)
		{
			//ARGB
			byte a = (byte)((color >> 24) & 0xff);
			byte r = (byte)((color >> 16) & 0xff);
			byte g = (byte)((color >> 8) & 0xff);
			byte b = (byte)((color >> 0) & 0xff);
			byte gray = (byte)((r + g + b) / 3);

			return (a << 8) | gray;

		}

        internal override void ChangeSolution(TreeNodeQueue command)
		{
			int y = command.DeployRegistry;

			int count = command.ToggleDomain();

			// sessionList is read from index 1 through count inclusive; index 0 is skipped.
			for (int i = 1; i <= count; i++)
			{
                MenuProvider ptg = command.sessionList[i];

				filterCollection.RegisterRegistry(this.surface.Bitmap[y - this.surface.Bounds.Y1], (ptg.nodeCount - this.surface.Bounds.X1) * 2, ptg.colorHeader, command.parentCategory, command.cancelSet, ptg.parentPropStore);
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
				// The pixels are packed from index 0 of data, so 0 is handed on as the source
				// start.
				this.data[2 * i] = (byte)((r + g + b) / 3);
				this.data[2 * i + 1] = a;
			}

			byte[][] dest = this.surface.Bitmap;
			this.filterCollection.RegisterRegistry(dest[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.data, 0, bitmap, maskOffset);
		}

		internal override void OrderStore(PdfRenderingSurface pre, int dx, int dy, int w, int rowoffset, int pixeloffset, int destY, IMaskRenderingSurface mask, int maskRowOffset)
		{
			byte[][] src = (pre as NodeList).Bitmap;
			int si = dx;
			int maskbpp = 0;
			byte[][] smask;
			// Without a mask, one row of 255s is built and maskbpp stays 0, so smask[y * maskbpp]
			// reuses it for every row, read from 0; otherwise mask row y is read from column dx.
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
				this.filterCollection.RegisterRegistry(dest[y + destY - this.surface.Bounds.Y1], (pixeloffset - this.surface.Bounds.X1) * 2, w, src[y + dy - pre.Bounds.Y1], dx * 2, smask[y * maskbpp], si);
			}
		}
	}
}
