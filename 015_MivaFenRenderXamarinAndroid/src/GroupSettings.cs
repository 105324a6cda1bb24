/*
 * Writes pixels into a byte strip surface that stores four bytes per pixel, and every write goes
 * through the inherited generatorPosition.EnableMenu. BuildDomain forwards spans from an
 * OutlineProvider. ListMenuItem first unpacks an int pixel run into the shared row buffer.
 * BuildAspect passes whole rows from another byte strip surface, with either a supplied gray mask
 * or a full row of 0xFF. Rows are picked by subtracting the surface's Bounds.Y1, and columns
 * become byte offsets of four times the column minus Bounds.X1.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class GroupSettings : ReferenceOptions
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] rowBuffer;
        private const int MaxPixelCount = 256 * 256;
        internal GroupSettings(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // The buffer is sized for MaxPixelCount pixels at four bytes each and is rewritten on
            // every ListMenuItem call.
            this.rowBuffer = new byte[256 * 256 * 4];
        }

        internal override void BuildDomain(OutlineProvider provider)
        {
            var y = provider.IncreaseConfig;
            // Span indices run from 1 to the count ClearPlugin returns, inclusive.
            for (int count = provider.ClearPlugin(), i = 1; i <= count; ++i)
            {
                var span = provider.generatorList[i];
                this.generatorPosition.EnableMenu(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.reasonCount - this.surface.Bounds.X1) * 4, span.nextNames, provider.previousOptions, provider.parentVersion, span.lastCaption);
            }
        }

        internal override void ListMenuItem(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (var i = 0; i < count; ++i)
            {
                // Bytes are reordered from the int's top-first layout to bits 16-23, then 8-15,
                // then 0-7, then the top byte. So 0x80102030 is stored as 0x10, 0x20, 0x30, 0x80.
                this.rowBuffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xFF);
                this.rowBuffer[4 * i] = (byte)((pixels[offset + i] >> 16) & 0xFF);
                this.rowBuffer[4 * i + 1] = (byte)((pixels[offset + i] >> 8) & 0xFF);
                this.rowBuffer[4 * i + 2] = (byte)(pixels[offset + i] & 0xFF);
            }
            // The buffer was filled from index 0, so it is read from index 0.
            this.generatorPosition.EnableMenu(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.rowBuffer, 0, mask, maskOffset);
        }

        internal override void BuildAspect(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
            var maskX = sourceX;
            var maskStep = 0;
            byte[][] maskRows;
            // A null mask is replaced by one all-0xFF row of source.Width bytes. maskStep 0 makes
            // every row reuse it, and maskX 0 reads it from its start.
            if (maskSurface == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];

                for (var i = 0; i < maskRows[0].Length; ++i)
                {
                    maskRows[0][i] = (byte)0xFF;
                }
            }
            else
            {
                // maskStep 1 selects mask row r for copied row r, counted from the top of the
                // copied block.
                maskStep = 1;
                maskRows = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (var row = 0; row < height; ++row)
            {
                this.generatorPosition.EnableMenu(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[row * maskStep], maskX);
            }
        }
    }
}
