/*
 * Converts ARGB colors and pixel runs into two-byte gray-and-alpha form and hands them to
 * childPath.AttachDevice, which writes into the wrapped byte surface's bitmap. Every write
 * position is a pixel index measured from the surface's Bounds origin. TestPage draws the segments
 * of a span, JoinMenu converts a pixel run through a reused scratch buffer, and AddMemory copies
 * rows from another byte surface.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AssistantQueue: NodeProvider
	{

		internal AssistantQueue(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// Two bytes per pixel, so the buffer holds 16384 pixels.
			grayAlphaBuffer = new byte[32768];
		}

        private PdfByteRenderingSurface surface;

        internal override int ClearDockingPane(int color)
        {
            byte alpha = (byte)(color >> 24 & 255);
            byte red = (byte)(color >> 16 & 255);
            byte green = (byte)(color >> 8 & 255);
            byte blue = (byte)(color & 255);

            // Integer mean of the three channels, truncated: red 30, green 60, blue 91 gives 181 /
            // 3 = 60.
            byte gray = (byte)((red + green + blue) / 3);

            // Alpha goes in bits 8 to 15 and gray in bits 0 to 7, so opaque gray 60 becomes
            // 0xFF3C.
            return alpha << 8 | gray;
        }

        private byte[] grayAlphaBuffer;
        private const int MaxBufferPixels = 16384;

        internal override void TestPage(MenuService span)
        {
            int y = span.PublishProject;
            int count = span.PublishTemplate();

            // Segments are read from index 1 through count inclusive.
            for (int i = 1; i <= count; i++)
            {
                StoreContext segment = span.propStoreHandle[i];

                // The destination index is row times width plus column, relative to Bounds: with
                // Y1 10, width 100, y 12, X1 0 and wrapperHeader 5, it is 205.
                this.childPath.AttachDevice(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width) + (segment.wrapperHeader - surface.Bounds.X1), segment.syncObjectCollection, span.optionsInitialized, span.variableCount, segment.urlCount);
            }

        }

        internal override void JoinMenu(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {

            for (int i = 0; i < count; i++)
            {
                byte alpha = (byte)(pixels[offset + i] >> 24 & 255);
                byte red = (byte)(pixels[offset + i] >> 16 & 255);
                byte green = (byte)(pixels[offset + i] >> 8 & 255);
                byte blue = (byte)(pixels[offset + i] & 255);

                // Gray goes in the even byte and alpha in the following odd byte.
                grayAlphaBuffer[2 * i] = (byte)((red + green + blue) / 3);
                grayAlphaBuffer[2 * i + 1] = alpha;
            }

            this.childPath.AttachDevice(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width) + (x - surface.Bounds.X1), count, grayAlphaBuffer, 0, mask, maskOffset);
        }

        internal override void AddMemory(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskBitmap;

            // Without a mask, one row of 255s with stride 0 and offset 0 serves every row as a
            // fully opaque mask.
            if (mask == null)
            {
                maskX = 0;
                maskStride = 0;

                maskBitmap = new byte[source.Width];

                for (int i = 0; i < source.Width; i++)
                {
                    maskBitmap[i] = 255;
                }
            }
            else
            {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int y = 0; y < height; y++)
            {
                // The source offset is doubled because the source stores two bytes per pixel.
                this.childPath.AttachDevice(surface.Bitmap, ((y + destinationY - surface.Bounds.Y1) * surface.Width) + (destinationX - surface.Bounds.X1), width, sourceBitmap, (((y + sourceY - source.Bounds.Y1) * source.Width) + (sourceX - source.Bounds.X1)) * 2, maskBitmap, (y * maskStride) + maskX);
            }
        }
	}
}
