/*
 * Converts ARGB colors to a gray byte and an alpha byte and writes them through
 * colorDisposed.DeployAspect into a gray strip surface stored as one byte array per row. Scanline
 * runs, masked color spans and rectangle copies all pick the target row by y - Y1 and pass an
 * unscaled column x - X1.
 */
using MivaFen.Content;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Win
{
	/// <exclude/>
	// 2 channel gray (alpha + gray) 8bit per channel rgb converter. converts isolated shape into separate rendering surface.
	internal class SelectionInfo : ToolboxEditor
	{
		private PdfGray8StripRenderingSurface surface;
		private byte[] lineBuffer;

		/// <summary>
		/// lineBuffer therefore holds 131072 bytes: two for each of up to 65536 pixels.
		/// </summary>
		private const int MaxPixels = 65536;


		internal SelectionInfo(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
			lineBuffer = new byte[2 * MaxPixels];
		}


		internal override int SaveNode(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xff);
			byte red = (byte)((color >> 16) & 0xff);
			byte green = (byte)((color >> 8) & 0xff);
			byte blue = (byte)(color & 0xff);

			byte gray = (byte)((red + green + blue) / 3);

			// For example, 0x40102030 averages to gray 32 and packs to 0x4020.
			return (alpha << 8) + gray;
		}


		internal override void HideBuilder(DockingPaneStream scanline)
		{
			int y = scanline.NavigateAspect;
			int count = scanline.OrderImage();
			int j = 1;

			BookmarkTree s;
            
            byte[][] rows = this.surface.Bitmap;

			while (j <= count)
			{
				s = scanline.pathPosition[j];
                // The run is written at column versionAvailable - X1 of row y - Y1, with generator
                // coverage bytes from nameCollection at parentCaption.
                this.colorDisposed.DeployAspect(rows[y - this.surface.Bounds.Y1],
                    s.versionAvailable - this.surface.Bounds.X1, s.generator, scanline.urlToken, scanline.nameCollection,
                    s.parentCaption);
				j++;
			}
		}


		internal override void ListProject(int x, int y, int length, int[] colors, int offset, byte[] mask, int maskOffset)
		{
			for (int j = 0; j < length; j++)
			{
				byte alpha = (byte)((colors[offset + j] >> 24) & 0xff);
				byte red = (byte)((colors[offset + j] >> 16) & 0xff);
				byte green = (byte)((colors[offset + j] >> 8) & 0xff);
				byte blue = (byte)(colors[offset + j] & 0xff);

				// Each staged pixel is gray then alpha, so pixel j occupies bytes 2*j and 2*j+1.
				this.lineBuffer[2 * j] = (byte)((red + green + blue) / 3);
				this.lineBuffer[2 * j + 1] = alpha;
			}
            byte[][] rows = surface.Bitmap;
            this.colorDisposed.DeployAspect(rows[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, length,
                this.lineBuffer, 0, mask, maskOffset);
		}


		internal override void FormatBookmark(PdfRenderingSurface source, int sourceX, int width, int sourceY, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskX)
		{
			// Casting through object lets this compile against an unrelated type; at run time
			// source must really be a TextFileResolver, or it throws.
			byte[][] sourceRows = ((TextFileResolver)(object)source).Bitmap;
            int maskOffset = sourceX;
			int maskRowStep = 0;

			byte[][] maskRows;
            // With no mask, one row of 255s stands in for every row, because maskRowStep stays 0.
            if (mask == null)
			{
				maskX = 0;
                maskOffset = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.Width];

                for (int k = 0; k < maskRows[0].Length; k++)
				{
					maskRows[0][k] = 255;
				}
			}
			else
			{
                maskRowStep = 1;
				maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}


			byte[][] targetRows = surface.Bitmap;
            for (int row = 0; row < height; row++)
			{
                // The source column is passed as sourceX*2 while the target column is passed as
                // targetX - X1 unscaled. The mask row advances only when a real mask set
                // maskRowStep to 1.
                colorDisposed.DeployAspect(targetRows[row + targetY - surface.Bounds.Y1],
                    targetX - surface.Bounds.X1, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX*2, 
                    maskRows[row * maskRowStep], maskOffset);
			}
		}
	}
}
