/*
 * Hands colors unchanged to colorDisposed.SplitReference on a surface of int rows, one array per
 * row, so offsets stay in pixels with no byte scaling. Scanline runs, masked color spans and
 * rectangle copies from another int strip surface all pick a row by y - Y1 and a column by x - X1.
 */
using MivaFen.Content;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Win
{
	/// <exclude/>

    // 32bit (+mask) int per channel rgb converter. converts isolated shape into separate rendering surface.
    internal class ProjectTable : ToolboxEditor
	{
        private PdfStripRenderingSurface<int> surface;
    	

        internal ProjectTable(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }
        

        internal override void HideBuilder(DockingPaneStream scanline)
        {
			int y = scanline.NavigateAspect;
			int count = scanline.OrderImage();
			
			BookmarkTree s;
			int[][] rows = surface.Bitmap;
            // Runs are taken from index 1 through count inclusive.
            for (int j = 1; j <= count; j++)
            {
                s = scanline.pathPosition[j];

                // Each run passes its coverage bytes from nameCollection starting at
                // parentCaption, with generator as the run length.
                this.colorDisposed.SplitReference(rows[y - this.surface.Bounds.Y1], s.versionAvailable - this.surface.Bounds.X1, s.generator,
                    scanline.urlToken, scanline.nameCollection, s.parentCaption);
            }
		}


        internal override void ListProject(int x, int y, int length, int[] colors, int offset, byte[] mask, int maskOffset)
        {
            this.colorDisposed.SplitReference(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                x - this.surface.Bounds.X1, length, colors, offset, mask, maskOffset);
        }


		internal override void FormatBookmark(PdfRenderingSurface source, int sourceX, int width, int sourceY, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskX)
		{
            // If source is not a PdfStripRenderingSurface<int>, this cast throws
            // InvalidCastException.
            int[][] sourceRows = ((PdfStripRenderingSurface<int>)source).Bitmap;
			int maskOffset = sourceX;
			// maskRowStep 0 makes every row read maskRows[0]; it is set to 1 when a real mask is
			// given, so each row reads its own mask row.
			int maskRowStep = 0;

			byte[][] maskRows;
			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				// The synthetic mask is one row of 255s as wide as the source, read from offset 0.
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
				// A mask that is not a PdfGray8StripRenderingSurface makes this cast throw.
				maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}

		    for (int row = 0; row < height; row++)
			{
                // Source and target columns are both in pixels, and the mask column is sourceX for
                // a real mask or 0 for the synthetic one.
                colorDisposed.SplitReference(this.surface.Bitmap[row + targetY - this.surface.Bounds.Y1], targetX - this.surface.Bounds.X1, width,
					sourceRows[row + sourceY - source.Bounds.Y1], sourceX, maskRows[row*maskRowStep], maskOffset);
			}
		}
	}
}
