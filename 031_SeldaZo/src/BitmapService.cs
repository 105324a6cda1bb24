/*
 * Paints onto a strip surface whose Bitmap holds one int array per row, and hands every blend to
 * currentGenerator.EditStore. PrintResource paints a scanline's runs using its childUserData and
 * its coverage bytes. AllocateContext paints one run with its own colour per pixel. LoadView
 * composites a rectangle of another strip surface, optionally through a gray strip mask. Rows are
 * chosen by subtracting Bounds.Y1, and columns by subtracting Bounds.X1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	class BitmapService : SymbolCollection
	{
		PdfStripRenderingSurface<int> target;

		#region Constructors

		internal BitmapService(PdfStripRenderingSurface<int> target)
		{
			this.target = target;
		}

		#endregion

		internal override void PrintResource(StreamHelper graphicsItem)
		{
			int scanlineNumber = graphicsItem.PublishFunction;
			int destEndX = graphicsItem.OpenStore();

			// Runs are numbered from 1 up to OpenStore(), because StreamHelper never fills slot 0
			// of propStoreHandle.
			for (int x = 1; x <= destEndX; x++)
			{
				OptionsProvider span = graphicsItem.propStoreHandle[x];
                currentGenerator.EditStore(target.Bitmap[scanlineNumber - target.Bounds.Y1], span.activeCancel - target.Bounds.X1,
                    span.optionsHandle, graphicsItem.childUserData, graphicsItem.parentFilter, span.handlerToken);
			}
		}

        internal override void AllocateContext(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            this.currentGenerator.EditStore(target.Bitmap[y - target.Bounds.Y1], x - target.Bounds.X1, length, colors, colorOffset, coverage, coverageOffset);
        }

        internal override void LoadView(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskStart)
		{
            PdfStripRenderingSurface<int> source = (PdfStripRenderingSurface<int>)sourceSurface;
			
            int[][] sourceBitmap = source.Bitmap;
            int sourceIndex = sourceX;
            int maskOffset = 0;

            byte[][] mask;
			
            // With no mask, a single row of 255 (full coverage) as wide as the source is built.
            // maskOffset stays 0, so every row reads mask[0], and sourceIndex 0 starts reading at
            // its first byte.
            if (maskSurface == null)
            {
                maskStart = 0;
                sourceIndex = 0;
                mask = new byte[1][];
                mask[0] = new byte[sourceSurface.Width];
                for (int count = 0; count < mask[0].Length; count++)
                    mask[0][count] = 255;
            }
            else
            {
                // With a mask, maskOffset 1 makes copy row y read mask row y, starting at sourceX.
                maskOffset = 1;
                mask = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }

            for (int y = 0; y < height; y++)
			{
                currentGenerator.EditStore(target.Bitmap[y + destY - target.Bounds.Y1], destX - target.Bounds.X1, width, 
                    sourceBitmap[y + sourceY - sourceSurface.Bounds.Y1], sourceX, mask[y * maskOffset], sourceIndex);
			}
		}
	}
}
