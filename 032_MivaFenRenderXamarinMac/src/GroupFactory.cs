/*
 * Blends spans and pixel runs into a surface whose rows are int arrays, one int per pixel, by
 * calling nodeCollection.BatchBuildMenu. Each destination row and column is made relative by
 * subtracting the surface's Bounds Y1 and X1. ShowDisk takes spans from a scanline, DeleteView
 * takes one run of pixels with coverage, and UncheckPartition copies a rectangle from another int
 * surface, with an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class GroupFactory : SolutionSettings
	{
		private PdfStripRenderingSurface<int> surface;

		internal GroupFactory(PdfStripRenderingSurface<int> surface)
		{
			this.surface = surface;
		}

		internal override void ShowDisk(DiskLoader scanline)
		{
			int y = scanline.DisableNetwork;
			int index;
			int total = scanline.CleanOptions();

            // Spans are read from index 1 up to and including total, the count that
            // scanline.CleanOptions returns.
            for (index = 1; index <= total; index++)
            {
                IconType span = scanline.colorEnabled[index];

                nodeCollection.BatchBuildMenu(surface.Bitmap[y - surface.Bounds.Y1], span.fontHeader - surface.Bounds.X1, span.reasonPosition, scanline.childData, scanline.categoryEnabled, span.messageToken);
            }
        }

		internal override void DeleteView(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
		{
			this.nodeCollection.BatchBuildMenu(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, pixels, pixelOffset, coverage, coverageOffset);
		}

		internal override void UncheckPartition(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskX)
		{
			int[][] source = (sourceSurface as PdfStripRenderingSurface<int>).Bitmap;
			int source_x = sourceX, channels = 0;
			byte[][] mask;

			// Without a mask, one row of 0xFF as wide as the source is built, and channels 0 makes
			// mask[iter * channels] pick that row at offset 0 for every line. With a mask,
			// channels 1 picks row iter, and sourceX is used as the mask offset.
			if (maskSurface == null)
			{
				maskX = 0;
				source_x = 0;

				mask = new byte[1][];
				mask[0] = new byte[sourceSurface.Width];

				for (int iter = 0; iter < mask[0].Length; iter++)
				{
					mask[0][iter] = 0xFF;
				}
			}
			else
			{
				channels = 1;
				mask = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int iter = 0; iter < height; iter++)
			{
                this.nodeCollection.BatchBuildMenu(this.surface.Bitmap[iter + targetY - this.surface.Bounds.Y1], targetX - this.surface.Bounds.X1, width, source[iter + sourceY - sourceSurface.Bounds.Y1], sourceX, mask[iter * channels], source_x);
            }
		}
	}
}
