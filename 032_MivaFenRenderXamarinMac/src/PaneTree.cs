/*
 * Writes coverage spans and color rows onto a byte surface with two bytes per pixel, gray then
 * alpha. Colors arrive as packed ARGB ints, and gray is the plain mean of red, green and blue.
 * Each method computes the destination start from the surface bounds and width. It then hands the
 * row, with its coverage or mask bytes, to the inherited parentManager's DetachQueue.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	class PaneTree : StubScope
	{

		const int MaxLineLength = 0x4000;
		private PdfByteRenderingSurface surface;
		byte[] lineBuffer;

        internal PaneTree(PdfByteRenderingSurface surface)
        {
			this.surface = surface;
			// At two bytes per pixel, ConnectActivity can take at most MaxLineLength colors per
			// call.
			lineBuffer = new byte[MaxLineLength * 2];
		}

		/// <summary>
		/// Alpha goes in the high byte and gray in the low byte. For 0xFF336699, gray is
		/// (51+102+153)/3 = 102, so the result is 0xFF66.
		/// </summary>
		internal override int BuildActivity(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)(color & 0xFF);
			byte gray = (byte)((red + green + blue) / 3);
			return ((alpha << 8) | gray);
		}

		internal override void PrintServer(TreeNodeManager spans)
        {
			int y = spans.AllocateReference;

			// Spans are read from index 1 through the count that EnableMemory returns, all on
			// scanline y.
			for (int spanCount = spans.EnableMemory(), i = 1; i <= spanCount; i++)
            {
				PageSet span = spans.variableCount[i];

                // This destination index is counted in pixels: the row offset from Bounds.Y1 times
                // Width, plus the column offset from Bounds.X1.
                parentManager.DetachQueue(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.addressInstance - surface.Bounds.X1), span.queryHeader, spans.timerSet, spans.nextWindow, span.currentCategory);
            }
        }

		internal override void ConnectActivity(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
			byte red, green, blue, alpha;
			for (int i = 0; i < count; i++)
			{
				alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				red = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				green = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				blue = (byte)(colors[colorOffset + i] & 0xFF);
				lineBuffer[2 * i + 0] = (byte)((red + green + blue) / 3);
				lineBuffer[2 * i + 1] = alpha;

			}
			this.parentManager.DetachQueue(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), count, lineBuffer, 0, coverage, coverageOffset);
        }

		internal override void ProcessLine(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;

            int maskX = sourceX;
			int maskStride = source.Width;

			byte[] maskBitmap;
            // With no mask, one row of 0xFF is built and its stride and start are zeroed, so every
            // row reads the same fully opaque bytes.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.Width];
                for (int i = 0; i < source.Width; i++)
                    maskBitmap[i] = 0xFF;
            }
            else
            {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }
			for (int i = 0; i < height; i++)
            {
                this.parentManager.DetachQueue(surface.Bitmap, (i + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1), width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBitmap, i * maskStride + maskX);
            }
        }

    }
}
