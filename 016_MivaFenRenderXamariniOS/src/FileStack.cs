/*
 * Draws into a strip surface whose rows are int arrays holding one packed color per pixel, so
 * columns are passed in pixels with no scaling. Spans, color runs and surface copies all go to
 * wrapperAvailable.ToggleControl. LoadComponent needs no staging buffer and passes the caller's
 * colors and colorsOffset straight through.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class FileStack : BitmapEventArgs
	{
		private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> renderingSurface;

		internal FileStack(PdfStripRenderingSurface<int> renderingSurface)
		{
			this.renderingSurface = renderingSurface;
		}


		internal override void BatchBuildTreeNode(WindowOptions scanline)
		{
			int y = scanline.DeletePackage;
			int spans = scanline.OrderAction();
			int i;
			QueueSet span;

			// Spans run from index 1 through the count from OrderAction inclusive.
			for (i = 1; i <= spans; i++)
			{
				span = scanline.reasonCount[i];


				wrapperAvailable.ToggleControl(renderingSurface.Bitmap[y - renderingSurface.Bounds.Y1],
					span.messageHandle - renderingSurface.Bounds.X1, span.idLength, scanline.queryLength,
					scanline.colorMap, span.fontPosition);

			}
		}

		internal override void LoadComponent(int x, int y, int count, int[] colors, int colorsOffset, byte[] alpha, int alphaOffset)
		{
			this.wrapperAvailable.ToggleControl(this.renderingSurface.Bitmap[y - this.renderingSurface.Bounds.Y1],
						x - this.renderingSurface.Bounds.X1, count, colors, colorsOffset,
						alpha, alphaOffset);
		}

		internal override void SortProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskX)
		{
			int[][] sourceBitmap = (source as PdfStripRenderingSurface<int>).Bitmap;
			int maskOffset = sourceX;

			int maskStep = 0;
			byte[][] maskBitmap;

			// Without a mask, maskStep 0 and maskOffset 0 make every row read one 255-filled row
			// of source width; with one, row i of the gray mask strip is read from column sourceX.
			if (mask == null)
			{
				maskOffset = 0;
                maskBitmap = new byte[1][];
				maskBitmap[0] = new byte[source.keywordsMap];

				for (int i = 0; i < source.keywordsMap; i++)
				{
					maskBitmap[0][i] = 255;
				}
			}
			else
			{
				maskStep = 1;
				maskBitmap = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < height; i++)
			{
				this.wrapperAvailable.ToggleControl(this.renderingSurface.Bitmap[(i + y) - this.renderingSurface.Bounds.Y1],
								x - this.renderingSurface.Bounds.X1, width,
								sourceBitmap[(i + sourceY) - source.Bounds.Y1], sourceX - source.Bounds.X1,
								maskBitmap[i * maskStep], maskOffset);
			}
		}
	}
}
