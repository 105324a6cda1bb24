/*
 * Writes pixels into a surface that stores two bytes per pixel, gray then alpha, converting 32-bit
 * ARGB input to that layout. Each write turns surface coordinates into a row index y - Bounds.Y1
 * and a byte offset 2 * (x - Bounds.X1). It then passes that row, the source bytes and a mask to
 * the inherited nodeCache's JoinImage. rowBuffer is reused across UpdateQueue calls to hold one
 * converted row.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using Rendering;
    using Rendering.RenderingSurfaces;

    internal class StreamLoader : DeploymentDesigner
    {
        private PackageStack surface;
        /// <summary>
        /// Room for 65536 pixels at two bytes each, so UpdateQueue needs count of at most 65536.
        /// </summary>
        private byte[] rowBuffer;

        private const int MaxRowWidth = 65536;

        internal StreamLoader(PackageStack surface)
        {
            this.surface = surface;
            this.rowBuffer = new byte[2 * 65536];
        }

        internal override int PrintImage(int color)
        {
            // Gray is the integer mean of red, green and blue, placed under alpha; 0x80FF0000
            // gives alpha 0x80 and gray 255 / 3 = 85, so the result is 0x8055.
            byte alpha = (byte) (color >> 24);
            byte red = (byte) (color >> 16 & 255);
            byte green = (byte) (color >>  8 & 255);
            byte blue = (byte) (color       & 255);
            byte gray = (byte) ((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        internal override void PrintDockingPane(MenuItemDesigner span)
        {
            int y = span.SplitXmlFile;
            int count = span.UncheckPane();
            int i, offset;
            XmlFile segment;
            byte[][] rows = this.surface.Bitmap;
            // Segments are read from index 1 up to count inclusive; each one's byte offset is its
            // versionCache relative to Bounds.X1, times two bytes per pixel.
            for (i = 1; i <= count; i++)
            {
                segment = span.rootCancel[i];
                offset = (segment.versionCache - this.surface.Bounds.X1) * 2;
                this.nodeCache.JoinImage(rows[y - this.surface.Bounds.Y1], offset, segment.currentHandler, span.rootReason, span.messageHandle, segment.activeTimer);
            }
        }

        internal override void UpdateQueue(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            byte red, green, blue, alpha;
            int offset;
            byte[][] rows;

            for (int i = 0; i < count; i++)
            {
                alpha = (byte) ((pixels[pixelOffset + i] >> 24) & 255);
                red = (byte) ((pixels[pixelOffset + i] >> 16) & 255);
                green = (byte) ((pixels[pixelOffset + i] >> 8) & 255);
                blue = (byte) (pixels[pixelOffset + i] & 255);
                // Gray goes at byte 2 * i and alpha at 2 * i + 1, the same layout the surface rows
                // use.
                this.rowBuffer[2 * i  ] = (byte) ((red + green + blue) / 3);
                this.rowBuffer[2 * i+1] = (byte) alpha;
            }
            rows = this.surface.Bitmap;
            // Row and byte offset come from surface coordinates; x 10 with Bounds.X1 4 gives byte
            // offset 12.
            offset = 2 * (x - this.surface.Bounds.X1);
            // The source offset is 0, since the buffer above was filled from index 0.
            this.nodeCache.JoinImage(rows[y - this.surface.Bounds.Y1], offset, count, this.rowBuffer, 0, mask, maskOffset);
        }

        internal override void FindCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[][] sourceRows = (source as PackageStack).Bitmap;
            int maskOffset, destOffset;
            maskOffset = sourceX;
            int maskRowStep = 0;

            byte[][] maskRows, destRows;
            // Without a mask, one row of 255 bytes, one per source pixel, is built and maskRowStep
            // 0 makes every row use it at offset 0; with a mask, step 1 reads mask row by row
            // starting at sourceX.
            if (mask == null)
            {
                maskX = 0;
                maskOffset = 0;

                maskRows = new byte[1][];

                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            destRows = this.surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                destOffset = (destX - this.surface.Bounds.X1) * 2;
                // Source rows are indexed relative to the source's Bounds.Y1, and the source byte
                // offset is 2 * sourceX for every row.
                this.nodeCache.JoinImage(destRows[row + destY - this.surface.Bounds.Y1], destOffset, width, sourceRows[row + sourceY - source.Bounds.Y1], 2 * sourceX, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
}
