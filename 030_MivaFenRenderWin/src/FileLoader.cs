/*
 * Writes spans, pixel runs and blocks copied from another surface into a byte surface that holds
 * four bytes per pixel, with every write going through filterLength.SelectToolbar. Pixel positions
 * become byte offsets as ((y - Y1) * managerCache + (x - X1)) * 4, with managerCache used as the
 * row width in pixels. For example, Bounds starting at (0,0), managerCache 100 and pixel (5,2)
 * give offset 820.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class FileLoader : SolutionLayout
    {
        PdfByteRenderingSurface	surface				= null;
        byte[]					lineBuffer			= null;

        const int				MaxLineLength		= 32768;

        internal FileLoader(PdfByteRenderingSurface surface)
            : base()
        {
            this.surface = surface;
            // At four bytes per pixel, this buffer holds the converted pixels of one Join call of
            // up to 32768 pixels.
            this.lineBuffer = new byte[MaxLineLength * 4];
        }

        internal override void AttachLine(ConnectionInfo line)
        {
            int y = line.CheckSolution;
            int spanCount = line.BatchBuildDeployment();

            // Spans are read from index 1 to spanCount inclusive, so index 0 of logAvailable is
            // not used.
            for (int i = 1; i <= spanCount; ++i)
            {
                XmlFile span = line.logAvailable[i];

                this.filterLength.SelectToolbar(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.managerCache + (span.captionLength - this.surface.Bounds.X1)) * 4, span.previousUrl, line.categoryID, line.currentOptions, span.childCancel);
            }
        }

        internal override void Join(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                // Each ARGB int is unpacked into bytes in R, G, B, A order, with alpha last.
                this.lineBuffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xff);
                this.lineBuffer[4 * i + 0] = (byte)((pixels[offset + i] >> 16) & 0xff);
                this.lineBuffer[4 * i + 1] = (byte)((pixels[offset + i] >> 08) & 0xff);
                this.lineBuffer[4 * i + 2] = (byte)((pixels[offset + i] >> 00) & 0xff);
            }

            // lineBuffer is filled from index 0, so the converted pixels are read from offset 0.
            this.filterLength.SelectToolbar(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.managerCache + (x - this.surface.Bounds.X1)) * 4, count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void ListMethod(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStride)
        {
            byte[] bitmap = (source as PdfByteRenderingSurface).Bitmap;
            int src0        = sourceX;
            int src1        = source.managerCache;


            byte[] pmMask;
            // Without a mask, a row of 255 values as wide as the source is built and both offsets
            // are zeroed, so every row reads the same fully opaque mask from index 0. With a mask,
            // row j reads from j * managerCache + sourceX.
            if (mask == null)
            {
                maskStride      = 0;
                src0            = 0;
                src1            = 0;

                pmMask = new byte[source.managerCache];
                for (int i = 0; i < source.managerCache; ++i)
                {
                    pmMask[i] = 255;
                }
            }
            else
            {
                pmMask = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int j = 0; j < height; ++j)
            {
                this.filterLength.SelectToolbar(this.surface.Bitmap, ((j + destY - this.surface.Bounds.Y1) * this.surface.managerCache + (destX - this.surface.Bounds.X1)) * 4, width, bitmap, ((j + sourceY - source.Bounds.Y1) * source.managerCache + (sourceX - source.Bounds.X1)) * 4, pmMask, (j * src1) + src0);
            }
        }
    }
}
