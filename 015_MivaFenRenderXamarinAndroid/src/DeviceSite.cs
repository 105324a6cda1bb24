/*
 * Writes pixels into a surface that stores two bytes per pixel. The first byte is a gray level,
 * the truncated mean of the three low bytes of an int color, and the second is that int's top
 * byte. Every write ends in the inherited generatorPosition.TestDialog call. That call gets a
 * destination row, found by subtracting the surface's Bounds.Y1, and a byte offset of twice the
 * column minus Bounds.X1. BuildDomain forwards spans from an OutlineProvider. ListMenuItem first
 * converts an int pixel run through the shared row buffer. BuildAspect passes rows from another
 * ActivatorEditor with either a supplied gray mask or a full row of 0xFF.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DeviceSite : ReferenceOptions
    {
        private ActivatorEditor surface;
        /// <summary>
        /// Every ListMenuItem call reuses this buffer, so one call's converted pixels are
        /// overwritten by the next. Its 131,072 bytes hold MaxPixelCount two-byte pixels.
        /// </summary>
        private byte[] rowBuffer;
        private const int MaxPixelCount = 256 * 256;

        internal DeviceSite(ActivatorEditor surface)
        {
            this.surface = surface;
            this.rowBuffer = new byte[256 * 256 * 2];
        }

        /// <summary>
        /// Packs one int color into gray-plus-top-byte form: the top byte moves to bits 8-15, and
        /// the truncated mean of the other three bytes fills bits 0-7. For 0x80102030 the gray is
        /// (16 + 32 + 48) / 3 = 32, giving 0x8020.
        /// </summary>
        internal override int EditPartition(int color)
        {
            byte value_1 = (byte)((color >> 24) & 0xFF);
            byte value_2 = (byte)((color >> 16) & 0xFF);
            byte value_3 = (byte)((color >> 8) & 0xFF);
            byte value_4 = (byte)(color & 0xFF);
            var gray = (byte)((value_2 + value_3 + value_4) / 3);
            return (value_1 << 8) | gray;
        }

        internal override void BuildDomain(OutlineProvider provider)
        {
            var y = provider.IncreaseConfig;
            var count = provider.ClearPlugin();
            // Spans are read from index 1 through count inclusive, so index 0 of generatorList is
            // not read here.
            for(var i = 1; i<= count; ++i)
            {
                var span = provider.generatorList[i];
                this.generatorPosition.TestDialog(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.reasonCount - this.surface.Bounds.X1) * 2, span.nextNames, provider.previousOptions, provider.parentVersion, span.lastCaption);
            }
        }

        internal override void ListMenuItem(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (var i = 0; i < count; ++i)
            {
                byte value_1 = (byte)((pixels[offset + i] >> 24) & 0xFF);
                byte value_2 = (byte)((pixels[offset + i] >> 16) & 0xFF);
                byte value_3 = (byte)((pixels[offset + i] >> 8) & 0xFF);
                byte value_4 = (byte)(pixels[offset + i] & 0xFF);
                // Gray goes to the even byte and the top byte to the odd one, the same order
                // EditPartition packs them. A count above MaxPixelCount would index past the
                // buffer.
                this.rowBuffer[2 * i] = (byte)((value_2 + value_3 + value_4) / 3);
                this.rowBuffer[2 * i + 1] = value_1;
            }
            var rows = this.surface.Bitmap;
            this.generatorPosition.TestDialog(rows[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.rowBuffer, 0, mask, maskOffset);
        }

        internal override void BuildAspect(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            var sourceRows = (source as ActivatorEditor).Bitmap;
            var maskX = sourceX;
            var maskStep = 0;
            byte[][] maskRows;
            // Without a mask surface, one row of source.Width bytes, all 0xFF, stands in. maskStep
            // 0 makes every row read that same row, and maskX 0 starts reading at its left edge.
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
                // With a mask, copied row r uses mask row r, counted from the top of the copied
                // block, while the mask column starts at sourceX.
                maskStep = 1;
                maskRows = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }
            var destRows = this.surface.Bitmap;
            for (var row = 0; row < height; ++row)
            {
                // Example: destX 10 with Bounds.X1 4 gives a destination byte offset of (10 - 4) *
                // 2 = 12.
                this.generatorPosition.TestDialog(destRows[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, maskRows[row * maskStep], maskX);
            }
        }
    }
}
