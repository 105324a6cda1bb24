/*
 * Writes onto a surface with three bytes per pixel through parentManager's JoinPlugin, using
 * destination byte offsets of pixel index times 3. Colors are still packed four bytes each (red,
 * green, blue, alpha), and ProcessLine reads source rows at four bytes per pixel. JoinPlugin
 * therefore receives four-byte input for three-byte output.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	class ToolbarType : StubScope
	{
		const int MaxLineLength = 0x4000;

		private PdfByteRenderingSurface surface;
		byte[] lineBuffer;

		internal ToolbarType(PdfByteRenderingSurface surface)
        {
			this.surface = surface;
            // 0x4000 colors at four bytes each is the upper bound on ConnectActivity's count.
            lineBuffer = new byte[MaxLineLength * 4];
        }

		internal override void PrintServer(TreeNodeManager spans)
        {
			int y = spans.AllocateReference;

			for (int spanCount = spans.EnableMemory(), i = 1; i <= spanCount; i++)
			{
				PageSet span = spans.variableCount[i];

                // The span fields give the start x (addressInstance), the length (queryHeader) and
                // the start inside the coverage buffer nextWindow (currentCategory).
                parentManager.JoinPlugin(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.addressInstance - surface.Bounds.X1)) * 3, span.queryHeader, spans.timerSet, spans.nextWindow, span.currentCategory);
            }
        }

		internal override void ConnectActivity(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
			for (int i = 0; i < count; i++)
			{
				lineBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				lineBuffer[4 * i + 0] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				lineBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				lineBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}

            this.parentManager.JoinPlugin(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 3, count, lineBuffer, 0, coverage, coverageOffset);
        }

		internal override void ProcessLine(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;

            int maskX = sourceX;
			int maskStride = source.Width;

			byte[] maskBitmap;
            // With no mask, one opaque row is built and the stride is zeroed, so each row reuses
            // it.
            if (mask == null)
			{
				maskOffset = 0;
				maskX = 0;
				maskStride = 0;
				maskBitmap = new byte[source.Width];
				for (int i = 0; i < source.Width; i++)
				{
                    maskBitmap[i] = 0xFF;
                }
			}
			else
            {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

			for (int i = 0; i < height; i++)
			{
                // The destination advances by Width * 3 bytes per row, and the source by
                // source.Width * 4.
                this.parentManager.JoinPlugin(surface.Bitmap, ((i + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 3, width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskBitmap, i * maskStride + maskX);
            }
        }

    }
}
