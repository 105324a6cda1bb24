/*
 * Blends spans onto a surface with one int per pixel through the inherited timerMap helper.
 * Offsets count pixels, not bytes. Color runs are passed through unchanged, with no unpacking or
 * buffer.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Writes scanline spans to an integer based rendering surface.
	/// </summary>
	internal class SymbolLayout : SelectionInvoker
	{
        private PdfIntRenderingSurface surface;

        internal SymbolLayout(PdfIntRenderingSurface surface)
		{
            this.surface = surface;
		}

		internal override void ReduceDeployment(MemoryList spans)
		{
			int y = spans.LoadDirectory;

			for (int count = spans.EditGroup(), i = 1; i <= count; i++)
			{
				ContextFactory span = spans.rootKeywords[i];
				// With X1=10, Y1=20 and Width=100, a span at x=15 on row 22 starts at index 2*100
				// + 5 = 205.
				this.timerMap.OrderServer(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.managerCache - this.surface.Bounds.X1)), span.uriCache, spans.nodeList, spans.previousCancel, span.handlerInitialized);
			}
		}

		internal override void FormatSolution(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			this.timerMap.OrderServer(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)), length, colors, colorOffset, covers, coverOffset);
		}

		internal override void ListNetwork(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			int[] sourceBitmap = (source as PdfIntRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskBits;

			// Without a mask, one row of 255 with stride and start column zero serves every row as
			// full coverage. With a mask, it is indexed using the source width as stride and
			// sourceX as column.
			if (mask == null)
			{
				maskOffset = 0;
				maskX = 0;
				maskStride = 0;

				maskBits = new byte[source.Width];

				for (int i = 0; i < source.Width; i++)
				{
					maskBits[i] = 255;
				}
			}
			else
			{
				maskBits = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int row = 0; row < height; row++)
			{
				this.timerMap.OrderServer(this.surface.Bitmap, ((row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)), width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)), maskBits, (row * maskStride + maskX));
			}
		}
	}
}
