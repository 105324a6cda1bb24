/*
 * Writes coverage spans and color rows onto a surface with four bytes per pixel, through the
 * inherited parentManager's GeneratePlugin. Destination and source offsets are byte offsets (pixel
 * index times 4), measured from each surface's bounds. Packed ARGB ints are unpacked into red,
 * green, blue, alpha byte order before being passed on.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	class TemplateStack : StubScope
	{
        private PdfByteRenderingSurface surface;
		byte[] lineBuffer;
        const int MaxLineLength = 0x8000;

        internal TemplateStack(PdfByteRenderingSurface surface)
        {
			this.surface = surface;
            // Holds 0x8000 colors of four bytes each, the most ConnectActivity can take per call.
            lineBuffer = new byte[MaxLineLength * 4];
        }

		internal override void PrintServer(TreeNodeManager spans)
        {
			int y = spans.AllocateReference;

			for (int spanCount = spans.EnableMemory(), i = 1; i <= spanCount; i++)
            {
				PageSet span = spans.variableCount[i];

                parentManager.GeneratePlugin(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.addressInstance - this.surface.Bounds.X1)) * 4, span.queryHeader, spans.timerSet, spans.nextWindow, span.currentCategory);
            }
        }

		internal override void ConnectActivity(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
			for (int i = 0; i < count; i++)
			{
                // Alpha goes to the last byte of each pixel, so 0x80102030 is stored as 0x10,
                // 0x20, 0x30, 0x80.
                lineBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                lineBuffer[4 * i + 0] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                lineBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                lineBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			
            parentManager.GeneratePlugin(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 4, count, lineBuffer, 0, coverage, coverageOffset);
        }

		internal override void ProcessLine(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;

            int maskX = sourceX;
			int maskStride = source.Width;

			byte[] maskBitmap;
            // Without a mask, a single opaque 0xFF row with stride 0 is reread for every row.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.Width];

				for (int i = 0; i < maskBitmap.Length; i++)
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
                // Row i reads source row sourceY + i and mask offset i * maskStride + maskX, and
                // writes one surface row further down.
                parentManager.GeneratePlugin(surface.Bitmap, ((i + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 4, width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskBitmap, i * maskStride + maskX);
            }
        }
    }
}
