/*
 * Three PageSet writers fill strip surfaces whose rows are addressed from Bounds.Y1 and columns
 * from Bounds.X1: ConnectionSettings writes four bytes per pixel into a byte strip, NetworkOptions
 * writes gray and alpha into a gray8 strip, and DiskStack copies raw bytes into a gray8 strip that
 * it also returns as a mask. Each PrintActivity calls ShowNode first to get the span count, then
 * writes spans 1 to count on one row. CleanStore packs a run of ARGB ints into a scratch buffer
 * before one row write, and InsertNode copies a rectangle row by row from another surface.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    #pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    internal class ConnectionSettings : PageSet
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] colors;

        /// <summary>
        /// Caps one CleanStore run at 2048 * 32 = 65536 pixels, so colors holds 262144 bytes and
        /// pwidth must not exceed that pixel count.
        /// </summary>
        private const int maxPixelsPerRow = (2048 * 32);

        internal ConnectionSettings(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;

            colors = new byte[4 * maxPixelsPerRow]; // 4 bytes per pixel (RGBA)
        }

        internal override void PrintActivity(ResourceConverter pageBeingBuilt)
        {
            int row = pageBeingBuilt.SortGroup;
            int count = pageBeingBuilt.ShowNode();

            // Spans are read from index 1 through count inclusive, so index 0 of variableDisposed
            // is never used.
            for (int jj = 1; jj <= count; jj++)
            {
                AddinSite span = pageBeingBuilt.variableDisposed[jj];

                // The target offset is in bytes, four per pixel: a span at x = 105 on a surface
                // with X1 = 100 starts at byte 20 of its row.
                messageCollection.SaveCommand(surface.Bitmap[row - surface.Bounds.Y1], 4 * (span.timerList - surface.Bounds.X1), span.reasonLength, pageBeingBuilt.namesAvailable, pageBeingBuilt.handlerToken, span.categoryAvailable);
            }
        }

        internal override void CleanStore(int xx, int yy, int pwidth, int[] buffer, int bufferStart, byte[] ctrlAlpha, int ctrlAlphaStart)
        {
            for (int ii = 0; ii < pwidth; ii++)
            {
                // Bytes are stored R, G, B, A while the int is laid out A, R, G, B: 0x80FF0000
                // becomes FF 00 00 80.
                colors[4 * ii + 3] = (byte)((buffer[bufferStart + ii] >> 24) & 0xff);
                colors[4 * ii + 0] = (byte)((buffer[bufferStart + ii] >> 16) & 0xff);
                colors[4 * ii + 1] = (byte)((buffer[bufferStart + ii] >> 8) & 0xff);
                colors[4 * ii + 2] = (byte)((buffer[bufferStart + ii] >> 0) & 0xff);
            }

            // One write covers the whole run from index 0 of colors; the scratch buffer is reused
            // across calls, so only its first pwidth pixels belong to this call.
            messageCollection.SaveCommand(surface.Bitmap[yy - surface.Bounds.Y1], 4 * (xx - surface.Bounds.X1), pwidth, colors, 0, ctrlAlpha, ctrlAlphaStart);
        }

        internal override void InsertNode(PdfRenderingSurface source, int sourceX, int sourceY, int pWidth, int pHeight, int targetX, int targetY, IMaskRenderingSurface maskSrf, int maskStart)
        {
            byte[][] bitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;

            int maskOffset = sourceX;
            int maskStep = 0;

            byte [][] maskBytes;

            // Without a mask, one row of source.categoryCount bytes set to 0xff stands in for full
            // coverage; maskStep 0 makes every output row read that same row, and maskOffset 0
            // starts at its first byte.
            if(maskSrf == null)
            {
                maskOffset = 0;

                maskBytes = new byte[1][];
                maskBytes[0] = new byte[source.categoryCount];

                for(int i = 0; i < source.categoryCount; i++)
                {
                    maskBytes[0][i] = (byte)0xff;
                }
            }
            else
            {
                // With a mask, maskStep 1 picks mask row jj for output row jj, read from column
                // sourceX as given, not shifted by the source bounds.
                maskStep = 1;
                maskBytes = (maskSrf as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int jj = 0; jj < pHeight; jj++)
            {
                // Source and target rows are each rebased on their own surface's Y1, so the two
                // surfaces may cover different strips.
                messageCollection.SaveCommand(surface.Bitmap[jj + targetY - surface.Bounds.Y1], 4 * (targetX - surface.Bounds.X1), pWidth, bitmap[jj + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskBytes[jj * maskStep], maskOffset);
            }
        }
    }

    internal class NetworkOptions : PageSet
    {
        private PdfGray8StripRenderingSurface surface;

        private byte[] colors;

        private const int maxPixelsPerRow = (2048 * 32);

        internal NetworkOptions(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;

            colors = new byte[2 * maxPixelsPerRow]; // 2 bytes per pixel (G, A)
        }

        /// <summary>
        /// Returns alpha in bits 8-15 and the unweighted mean of R, G and B in bits 0-7: 0xFF306090
        /// gives (48 + 96 + 144) / 3 = 96, so 0xFF60. The sum is at most 765, so the mean always
        /// fits a byte.
        /// </summary>
        internal override int AllocateDrive(int argb)
        {
            byte alpha = (byte)((argb >> 24) & 0xff);
            byte R = (byte)((argb >> 16) & 0xff);
            byte G = (byte)((argb >> 8) & 0xff);
            byte B = (byte)((argb >> 0) & 0xff);

            byte gray = (byte)((R + G + B) / 3);

            return alpha << 8 | gray;
        }

        internal override void PrintActivity(ResourceConverter pageBeingBuilt)
        {
            int row = pageBeingBuilt.SortGroup;
            int count = pageBeingBuilt.ShowNode();

            for (int jj = 1; jj <= count; jj++)
            {
                AddinSite span = pageBeingBuilt.variableDisposed[jj];

                // Unlike the four-byte writer, the column offset here is passed without a
                // bytes-per-pixel factor.
                messageCollection.AttachNetwork(surface.Bitmap[row - surface.Bounds.Y1], span.timerList - surface.Bounds.X1, span.reasonLength, pageBeingBuilt.namesAvailable, pageBeingBuilt.handlerToken, span.categoryAvailable);
            }
        }

        internal override void CleanStore(int xx, int yy, int pWidth, int[] buffer, int bufferStart, byte[] ctrlAlpha, int ctrlAlphaStart)
        {
            byte alpha, R, G, B, Gray;

            for (int ii = 0; ii < pWidth; ii++)
            {
                alpha = (byte)((buffer[bufferStart + ii] >> 24) & 0xff);
                R = (byte)((buffer[bufferStart + ii] >> 16) & 0xff);
                G = (byte)((buffer[bufferStart + ii] >> 8) & 0xff);
                B = (byte)((buffer[bufferStart + ii] >> 0) & 0xff);

                // Same integer mean as AllocateDrive; each pixel becomes a gray byte followed by
                // its alpha byte in colors.
                Gray = (byte)((R + G + B) / 3);

                colors[2 * ii + 0] = Gray;
                colors[2 * ii + 1] = alpha;
            }

            messageCollection.AttachNetwork(surface.Bitmap[yy - surface.Bounds.Y1], xx - surface.Bounds.X1, pWidth, colors, 0, ctrlAlpha, ctrlAlphaStart);
        }

        internal override void InsertNode(PdfRenderingSurface source, int sourceX, int sourceY, int pWidth, int pHeight, int targetX, int targetY, IMaskRenderingSurface maskSrf, int maskStart)
        {
            byte[][] bitmap = (source as SymbolSet).Bitmap;

            int maskOffset = sourceX;
            int maskStep = 0;

            byte[][] maskBytes;

            if (maskSrf == null)
            {
                maskOffset = 0;

                maskBytes = new byte[1][];
                maskBytes[0] = new byte[source.categoryCount];

                for (int i = 0; i < source.categoryCount; i++)
                {
                    maskBytes[0][i] = (byte)0xff;
                }
            }
            else
            {
                maskStep = 1;
                maskBytes = (maskSrf as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] target = surface.Bitmap;

            for (int jj = 0; jj < pHeight; jj++)
            {
                // The target column is passed unscaled while the source offset is scaled by two
                // bytes per pixel.
                messageCollection.AttachNetwork(target[jj + targetY - surface.Bounds.Y1], targetX - surface.Bounds.X1, pWidth, bitmap[jj + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, maskBytes[jj * maskStep], maskOffset);
            }
        }

    }

    internal class DiskStack : PageSet
    {
        private PdfGray8StripRenderingSurface surface;

        internal DiskStack(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        /// <summary>
        /// Hands out the gray8 surface itself, the same type the InsertNode methods above cast a
        /// mask to, so bytes written by PrintActivity here can serve as coverage there.
        /// </summary>
        internal override IMaskRenderingSurface ReduceComponent()
        {
            return surface;
        }

        internal override void PrintActivity(ResourceConverter pageBeingBuilt)
        {
            int row = pageBeingBuilt.SortGroup;
            int count = pageBeingBuilt.ShowNode();

            for (int jj = 1; jj <= count; jj++)
            {
                AddinSite span = pageBeingBuilt.variableDisposed[jj];

                // Coverage bytes are copied one byte per pixel with no blending: reasonLength
                // bytes from handlerToken at categoryAvailable land in the row at column timerList
                // - X1.
                System.Buffer.BlockCopy(pageBeingBuilt.handlerToken, span.categoryAvailable, surface.Bitmap[row - surface.Bounds.Y1], span.timerList - surface.Bounds.X1, span.reasonLength);
            }
        }
    }

    #pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
