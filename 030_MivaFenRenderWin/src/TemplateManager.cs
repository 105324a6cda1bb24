/*
 * Writes spans, pixel runs and blocks copied from another surface into a WindowService surface,
 * held as one byte array per row with two bytes per pixel: a gray value followed by alpha. Rows
 * are picked by y - Bounds.Y1, the byte offset within a row is (x - Bounds.X1) * 2, and every
 * write goes through filterLength.ConnectConnection.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class TemplateManager : SolutionLayout
    {
        WindowService           surface           = null;
        byte[]                  lineBuffer        = null;
        const int               MaxLineLength     = 65536;

        internal TemplateManager(WindowService surface)
            : base()
        {
            this.surface      = surface;
            // At two bytes per pixel, this buffer holds the converted pixels of one Join call of
            // up to 65536 pixels.
            this.lineBuffer   = new byte[MaxLineLength * 2];
        }

        internal override int PublishAssembly(int region)
        {
            byte a  = (byte)((region >> 24) & 0xff);
            byte r  = (byte)((region >> 16) & 0xff);
            byte g  = (byte)((region >>  8) & 0xff);
            byte b  = (byte)((region >>  0) & 0xff);
            // Gray is the integer mean of the three colour channels and is packed below alpha; for
            // example 0x80FF0000 gives gray 85 and returns 0x8055.
            byte x  = (byte)((r + g + b) / 3);
            return (a << 8) | x;
        }

        internal override void AttachLine(ConnectionInfo line)
        {
            int y           = line.CheckSolution;
            int spanCount   = line.BatchBuildDeployment();

            XmlFile span;
            byte[][] buffer = this.surface.Bitmap;
            // Spans are read from index 1 to spanCount inclusive, as in FileLoader.
            for (int i = 1; i <= spanCount; ++i)
            {
                span = line.logAvailable[i];

                this.filterLength.ConnectConnection(buffer[y - this.surface.Bounds.Y1], (span.captionLength - this.surface.Bounds.X1) * 2, span.previousUrl, line.categoryID, line.currentOptions, span.childCancel);
            }
        }

        internal override void Join(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            byte a, r, g, b, gray;
            for (int i = 0; i < count; ++i)
            {
                a = (byte)((pixels[offset + i] >> 24) & 0xff);
                r = (byte)((pixels[offset + i] >> 16) & 0xff);
                g = (byte)((pixels[offset + i] >> 08) & 0xff);
                b = (byte)((pixels[offset + i] >> 00) & 0xff);
                gray = (byte)((r + g + b) / 3);

                // Gray goes at even indexes and alpha at odd ones, matching the two-byte layout of
                // the surface rows.
                this.lineBuffer[2 * i + 0] = gray;
                this.lineBuffer[2 * i + 1] = a;
            }

            byte[][] buffer = this.surface.Bitmap;
            this.filterLength.ConnectConnection(buffer[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void ListMethod(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStride)
        {
            byte[][] buffer = (source as WindowService).Bitmap;
            int src0        = sourceX;
            int src1        = 0;


            byte[][] pmMask;
            // Without a mask, a single all-255 row is built and src1 stays 0, so pmMask[j * src1]
            // is that same row for every j. With a mask, src1 is 1 and mask row j is read from
            // offset sourceX.
            if (mask == null)
            {
                maskStride      = 0;
                src0            = 0;

                pmMask = new byte[1][];
                pmMask[0] = new byte[source.managerCache];
                for (int i = 0; i < source.managerCache; ++i)
                {
                    pmMask[0][i] = 255;
                }

            }
            else
            {
                src1    = 1;
                pmMask  = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] sbuffer = this.surface.Bitmap;
            for (int j = 0; j < height; ++j)
            {
                // The destination row is picked by j + destY - Bounds.Y1 and the source row by j +
                // sourceY - source.Bounds.Y1.
                this.filterLength.ConnectConnection(sbuffer[j + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, buffer[j + sourceY - source.Bounds.Y1], sourceX * 2, pmMask[j * src1], src0);
            }
        }
    }
}
