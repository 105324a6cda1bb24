/*
 * Draws into a PdfByteRenderingSurface whose pixels are two bytes, gray then alpha, by handing
 * rows to the DriveOptions in generatorCount. ConnectStub sends scanline spans. ToggleView first
 * converts ARGB colors into gray/alpha pairs, and CloneLine copies a rectangle from another byte
 * surface under an optional gray mask. Target offsets are pixel indices from the surface bounds
 * origin.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class PaneSite : TreeNodeDictionary
    {
        PdfByteRenderingSurface surface;
        byte[] spanBuffer;

        /// <summary>
        /// spanBuffer holds this many pixels at two bytes each; ToggleView throws for a length
        /// above 16384.
        /// </summary>
        const int SpanBufferPixels = 16384;

        internal PaneSite(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            spanBuffer = new byte[32768];
        }

        /// <summary>
        /// Averages RGB into gray and puts alpha in the high byte, e.g. 0xFF336699 gives (51 + 102
        /// + 153) / 3 = 102, i.e. 0xFF66.
        /// </summary>
        internal override int ReduceSymbol(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xFF);
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)(color & 0xFF);
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        /// <summary>
        /// Spans are 1-based in activeValues, up to ToggleDisk(). E.g. bounds origin (10,20), Width
        /// 100 and a span at (15,22) give offset 205.
        /// </summary>
        internal override void ConnectStub(AspectStack scanline)
        {
            int y = scanline.ProcessXmlFile;
            int spanCount = scanline.ToggleDisk();
            for (int index = 1; index <= spanCount; index++)
            {
                DomainType span = scanline.activeValues[index];
                generatorCount.SelectSymbol(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width) + (span.currentWindow - surface.Bounds.X1), span.managerLength, scanline.categoryCollection, scanline.rootSyncObject, span.currentMessage);
            }
        }

        internal override void ToggleView(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
            {
                int index;

                for (index = 0; index < length; index++)
                {
                    byte alpha = (byte)((colors[colorOffset + index] >> 24) & 0xff);
                    byte red = (byte)((colors[colorOffset + index] >> 16) & 0xff);
                    byte green = (byte)((colors[colorOffset + index] >> 8) & 0xff);
                    byte blue = (byte)(colors[colorOffset + index] & 0xff);

                    spanBuffer[2 * index] = (byte)((red + green + blue) / 3);
                    spanBuffer[(2 * index) + 1] = alpha;
                }
            }

            this.generatorCount.SelectSymbol(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width) + (x - surface.Bounds.X1), length, spanBuffer, 0, covers, coverOffset);
        }

        internal override void CloneLine(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskBitmap;

            // Without a mask, one opaque row is reused for every row through start 0 and stride 0.
            if (mask == null)
            {
                maskX = 0;
                maskStride = 0;
                int index = 0;
                maskBitmap = new byte[source.Width];
                while (index < source.Width)
                {
                    maskBitmap[index] = 255;
                    index++;
                }
            }
            else
            {
                // The mask is read with the source's bounds and width, so it must share the source
                // geometry.
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // The source pixel index is doubled into a byte index for the two-byte source.
                this.generatorCount.SelectSymbol(surface.Bitmap, ((row + targetY - surface.Bounds.Y1) * surface.Width) + (targetX - surface.Bounds.X1), width, sourceBitmap, (((row + sourceY - source.Bounds.Y1) * source.Width) + sourceX) * 2, maskBitmap, ((row + sourceY - source.Bounds.Y1) * maskStride) + maskX);
            }
        }
    }
}
