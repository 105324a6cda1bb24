/*
 * Writes rendered pixels into a strip surface that stores 4 bytes per pixel. Each method turns
 * surface coordinates into a row index and a byte offset, both relative to the surface bounds. It
 * then hands the destination row and the source bytes to messageList.SaveAddin. FormatDomain first
 * repacks packed ARGB integers into a reused byte buffer, and CopyDeployment copies rows from
 * another strip surface with an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class DriveResolver : CommandProvider
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] rowBuffer;

        /// <summary>
        /// Sizes the reused row buffer at 4 bytes per pixel, so one FormatDomain call can take at
        /// most 65536 pixels.
        /// </summary>
        private const int MaxRowPixels = 65536;

        internal DriveResolver(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;

            rowBuffer = new byte[MaxRowPixels * 4];
        }

        override internal void UnregisterNetwork(AddinScope scanline)
        {
            int y = scanline.ViewActivator;
            int l = scanline.DeployPackage();

            for (int i = 1; i <= l; i++)
            {
                PluginDesigner t = scanline.previousReason[i];

                // Entries are read from index 1 through DeployPackage's result inclusive. The byte
                // offset is the pixel x relative to the surface's left bound, times 4; for example
                // keywordsSet 110 with Bounds.X1 100 gives offset 40.
                messageList.SaveAddin(this.surface.Bitmap[y - this.surface.Bounds.Y1], (t.keywordsSet - this.surface.Bounds.X1) * 4, t.handlerInstance, scanline.addressCount, scanline.managerHandle, t.wrapperCollection);
            }
        }

        override internal void FormatDomain(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (int k = 0; k < count; k++)
            {
                // The buffer's byte order is R, G, B, A: alpha (the int's top byte) goes to index
                // 3, red to 0, green to 1 and blue to 2.
                this.rowBuffer[4 * k + 3] = (byte)((pixels[offset + k] >> 24) & 0xff);
                this.rowBuffer[4 * k + 0] = (byte)((pixels[offset + k] >> 16) & 0xff);
                this.rowBuffer[4 * k + 1] = (byte)((pixels[offset + k] >> 8) & 0xff);
                this.rowBuffer[4 * k + 2] = (byte)((pixels[offset + k] >> 0) & 0xff);
            }

            // The buffer is filled from index 0, so 0 is passed as the start.
            this.messageList.SaveAddin(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.rowBuffer, 0, mask, maskOffset);
        }

        override internal void CopyDeployment(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            byte[][] kMap = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int kPixelWidth = sourceX;
            int kInc = 0;

            byte[][] aMap;

            // Without a mask, a single row of 0xff opacity is built; kInc stays 0, so aMap[y *
            // kInc] selects that row for every y, read from offset 0.
            if (mask == null)
            {
                maskX = 0;
                kPixelWidth = 0;
                aMap = new byte[1][];
                aMap[0] = new byte[source.Width];
                for (int x = 0; x < aMap[0].Length; x++)
                {
                    aMap[0][x] = 0xff;
                }
            }
            else
            {
                // With a mask, kInc of 1 moves one mask row per copied row, read from offset
                // sourceX.
                kInc = 1;
                aMap = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int y = 0; y < height; y++)
            {
                this.messageList.SaveAddin(this.surface.Bitmap[y + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, kMap[y + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, aMap[y * kInc], kPixelWidth);
            }
        }
    }
}
