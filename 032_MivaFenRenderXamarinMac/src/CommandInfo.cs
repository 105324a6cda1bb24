/*
 * Composites color spans, scanline runs and whole regions into a strip surface of byte rows whose
 * target pixels sit three bytes apart. Every entry point turns its coordinates into a row index
 * relative to Bounds.Y1 and a byte offset relative to Bounds.X1. It then passes one row at a time
 * to propStoreSet.SplitCommand.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class CommandInfo : IconDesigner
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] buffer;
        private const int MaxPixels = 65536;

        internal CommandInfo(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // Holds MaxPixels four-byte pixels, so a DisconnectQueue span longer than 65536 pixels
            // would index past its end.
            this.buffer = new byte[MaxPixels * 4];
        }

        internal override void NavigateBitmap(ProcessSerializer scanline)
        {
            int y = scanline.ToggleCommand;
            int count = scanline.OrderFile();
            for (int i = 1; i <= count; ++i)
            {
                ResourceToken run = scanline.firstPropStore[i];
                // Example: Bounds.X1 = 10 and lineMap = 14 give the byte offset (14 - 10) * 3 = 12
                // within the selected row.
                this.propStoreSet.SplitCommand(this.surface.Bitmap[y - this.surface.Bounds.Y1], (run.lineMap - this.surface.Bounds.X1) * 3, run.nextSession, scanline.wrapperCollection, scanline.parentAddress, run.nextAddress);
            }
        }

        internal override void DisconnectQueue(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                // Bits 24–31 go to byte 3, and bits 16–23, 8–15 and 0–7 go to bytes 0, 1 and 2, so
                // 0x80FF4020 is staged as FF 40 20 80.
                this.buffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 255);
                this.buffer[4 * i + 0] = (byte)((colors[colorOffset + i] >> 16) & 255);
                this.buffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 255);
                this.buffer[4 * i + 2] = (byte)((colors[colorOffset + i] >> 0) & 255);
            }

            // The source offset is 0 because the four-byte staging buffer is filled from its start,
            // while the target uses the three-byte offset.
            this.propStoreSet.SplitCommand(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, count, this.buffer, 0, coverage, coverageOffset);
        }

        internal override void DisconnectDevice(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            // The source must be a PdfStripRenderingSurface<byte>, because for any other type the
            // as-cast yields null and reading Bitmap throws.
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // With no mask, a single row of 0xFF coverage bytes as wide as the source is built.
            // maskRowStep stays 0, so every copied row reads that same row from offset 0.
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
                this.propStoreSet.SplitCommand(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 3, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
}
