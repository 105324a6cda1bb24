/*
 * Draws into a surface held as an array of byte rows, with three bytes per destination pixel at
 * (column - Bounds.X1) * 3. Spans, color runs and rectangle copies from another strip surface each
 * go through the inherited firstCancel.LoadBitmap one row at a time. Color runs are first unpacked
 * into four bytes per pixel.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class RegistryScope : ConditionAttribute
    {
        MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
        byte[] rowBuffer;

        /// <summary>
        /// rowBuffer holds 65536 pixels at four bytes each; a SaveCommand count has to stay within
        /// that.
        /// </summary>
        const int MaxPixels = 65536;

        internal RegistryScope(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            rowBuffer = new byte[MaxPixels * 4];
        }

        internal override void TestFile(ControlQueue span)
        {
            int x = span.ConnectWindow, count = span.ConnectCommand();

            for (int i = 1; i <= count; i++)
            {
                ProcessCollection px = span.nodeID[i];
                firstCancel.LoadBitmap(this.surface.Bitmap[x - this.surface.Bounds.Y1], ((px.lineInstance - this.surface.Bounds.X1) * 3), px.sessionMap, span.childFilter, span.managerAvailable, px.versionInitialized);
            }
        }

        /// <summary>
        /// Unpacks each int's bits 16-23, 8-15 and 0-7 into bytes 0 to 2 and alpha into byte 3.
        /// Example: 0x80102030 becomes 0x10, 0x20, 0x30, 0x80.
        /// </summary>
        internal override void SaveCommand(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; i++)
            {
                this.rowBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                this.rowBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                this.rowBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                this.rowBuffer[4 * i + 2] = (byte)((colors[colorOffset + i]) & 0xFF);
            }

            this.firstCancel.LoadBitmap(this.surface.Bitmap[y - this.surface.Bounds.Y1], ((x - this.surface.Bounds.X1) * 3), count, this.rowBuffer, 0, coverage, coverageOffset);
        }

        internal override void AllocateTeltanex(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
        {
            var img = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskX = sourceX;
            int count = 0;
            byte[][] maskRows;

            // Without a mask, a single row of 255s is built, and count 0 keeps maskRows[i * count]
            // on that row for every i.
            if (mask == null)
            {
                maskX = 0;
                maskY = 0;

                maskRows = new byte[1][];
                maskRows[0] = new byte[source.logInstance];

                for (int i = 0; i < source.logInstance; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                // With a mask, count 1 picks mask row i for destination row i.
                count = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // Source rows hold four bytes per pixel, which is why the source offset is
                // multiplied by 4.
                this.firstCancel.LoadBitmap(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], ((destX - this.surface.Bounds.X1) * 3), width, img[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[i * count], maskX);
            }
        }
    }
}
