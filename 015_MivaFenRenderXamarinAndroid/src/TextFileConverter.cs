/*
 * Writes into a byte strip surface with four bytes per pixel, so every column offset is scaled by
 * 4 before it reaches lastSession.IncreaseControl, which writes into a destination row. Span runs,
 * pixel runs unpacked from packed ARGB into a reusable scratch buffer, and row-by-row copies from
 * another byte strip surface all go through that call. Rows and columns are made relative to the
 * surface bounds.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TextFileConverter : LineSettings
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] buffer;
        private const int BufferPixelCount = 65536;

        internal TextFileConverter(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // This holds four bytes for each of 65536 pixels, so one UpdateStream call must not
            // pass more than 65536 pixels.
            buffer = new byte[262144];
        }

        internal override void DisableQueue(PackageSet span)
        {
            int y = span.CheckStore;
            int count = span.NavigateImage();
            int i = 1;
            PackageInvoker invoker;
            for (; i <= count; i++)
            {
                invoker = span.previousVariable[i];
                // Runs are read from index 1 to count inclusive. The destination offset is in
                // bytes, so a run at logCount 10 with X1 of 0 starts at byte 40.
                lastSession.IncreaseControl(surface.Bitmap[y - surface.Bounds.Y1], (invoker.logCount - surface.Bounds.X1) * 4, invoker.activeCaption, span.activeGenerator, span.nextLock, invoker.keywordsInitialized);
            }
        }

        internal override void UpdateStream(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Channels are stored as red, green, blue, alpha. For example, 0x80102030 becomes
                // bytes 0x10, 0x20, 0x30, 0x80 at 4i through 4i+3.
                buffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xff);
                buffer[4 * i + 0] = (byte)((pixels[offset + i] >> 16) & 0xff);
                buffer[4 * i + 1] = (byte)((pixels[offset + i] >> 8) & 0xff);
                buffer[4 * i + 2] = (byte)(pixels[offset + i] & 0xff);
            }
            // The source offset is 0 into the scratch buffer, since the loop fills it
            // from index 0.
            this.lastSession.IncreaseControl(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 4, count, buffer, 0, mask, maskOffset);
        }

        internal override void SaveView(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskRows;
            // With no mask, one row of 0xff bytes, source.generatorID long, is used for every row
            // because maskStep 0 keeps the row index at 0. A given mask must be a gray strip
            // surface and is read from row 0 at column sourceX.
            if (mask == null)
            {
                maskStart = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.generatorID];
                for (int i = 0; i < source.generatorID; i++)
                {
                    maskRows[0][i] = 0xff;
                }
            }
            else
            {
                maskStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int row = 0; row < height; row++)
            {
                // The destination and source columns are each made relative to their own surface's
                // X1, then scaled by 4 into byte offsets.
                this.lastSession.IncreaseControl(surface.Bitmap[row + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 4, width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[row * maskStep], maskX);
            }
        }
    }
}
