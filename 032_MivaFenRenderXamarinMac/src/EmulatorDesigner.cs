/*
 * Composites color spans, scanline runs and regions into a strip surface of byte rows at four
 * bytes per pixel, by way of propStoreSet.RemovePane. Coordinates become a row index of y -
 * Bounds.Y1 and a byte offset of (x - Bounds.X1) * 4.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class EmulatorDesigner : IconDesigner
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] buffer;
        private const int MaxPixels = 65536;

        internal EmulatorDesigner(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // MaxPixels four-byte pixels come to 262144 bytes, which covers spans of up to 65536
            // pixels.
            this.buffer = new byte[MaxPixels * 4];
        }

        internal override void NavigateBitmap(ProcessSerializer scanline)
        {
            int y = scanline.ToggleCommand;
            int count = scanline.OrderFile();
            // Runs are taken from index 1 through count inclusive; index 0 is never read.
            for (int i = 1; i <= count; ++i)
            {
                ResourceToken run = scanline.firstPropStore[i];
                // Example: Bounds.X1 = 0 and lineMap = 25 give a byte offset of 100.
                this.propStoreSet.RemovePane(this.surface.Bitmap[y - this.surface.Bounds.Y1], (run.lineMap - this.surface.Bounds.X1) * 4, run.nextSession, scanline.wrapperCollection, scanline.parentAddress, run.nextAddress);
            }
        }

        internal override void DisconnectQueue(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                // Each packed color becomes four bytes with its top byte last, so 0xFF102030 is
                // staged as 10 20 30 FF.
                this.buffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 255);
                this.buffer[4 * i + 0] = (byte)((colors[colorOffset + i] >> 16) & 255);
                this.buffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 255);
                this.buffer[4 * i + 2] = (byte)((colors[colorOffset + i] >> 0) & 255);
            }

            // The buffer is filled from index 0, so the source offset passed is 0.
            this.propStoreSet.RemovePane(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.buffer, 0, coverage, coverageOffset);
        }

        internal override void DisconnectDevice(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // A null mask yields one 0xFF row of source width. maskRowStep 0 then makes every
            // copied row read it from column 0.
            if (mask == null)
            {
                maskStart = 0;
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; ++i)
                {
                    maskRows[0][i] = 0xFF;
                }
            }
            else
            {
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int row = 0; row < height; ++row)
            {
                // Source and target both use four bytes per pixel here, so their offsets scale by
                // the same factor.
                this.propStoreSet.RemovePane(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
}
