/*
 * Paints onto a byte surface that holds a gray value and an alpha byte per pixel, and passes each
 * blend to currentGenerator.RebuildConfig. FormatResource and AllocateContext both reduce a packed
 * colour to the average of its three low bytes, keeping its top byte as alpha. AllocateContext
 * stores these as gray, alpha pairs in the pixel scratch buffer. PrintResource blends a scanline's
 * runs with its childUserData and coverage. LoadView composites rows of another surface of the
 * same kind through an optional flat gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    class PathSite : SymbolCollection
    {
        PdfByteRenderingSurface BlendTarget;
        byte[] pixel;
        /// <summary>
        /// Caps the scratch buffer at 16384 pixels of two bytes each, so a longer run in
        /// AllocateContext would index past it.
        /// </summary>
        const int MaxLength = 16384;

        internal PathSite(PdfByteRenderingSurface BlendTarget)
        {
            this.BlendTarget = BlendTarget;
            pixel = new byte[MaxLength * 2];
        }

        internal override int FormatResource(int color)
        {
            byte a = (byte)((color >> 24) & 0xff);
            byte r = (byte)((color >> 16) & 0xff);
            byte g = (byte)((color >> 8) & 0xff);
            byte b = (byte)(color & 0xff);
            byte I = (byte)((r + g + b) / 3);
            
            return (a << 8) + I;
        }

        internal override void PrintResource(StreamHelper graphicsItem)
        {
            int scanlineNumber = graphicsItem.PublishFunction;
            int destEndX = graphicsItem.OpenStore();

            for (int x = 1; x <= destEndX; x++)
            {
                OptionsProvider span = graphicsItem.propStoreHandle[x];
                // The index passed here is the pixel index, counting rows of Width pixels relative
                // to Bounds.
                currentGenerator.RebuildConfig(BlendTarget.Bitmap, (scanlineNumber - BlendTarget.Bounds.Y1) * BlendTarget.Width + (span.activeCancel - BlendTarget.Bounds.X1),
                    span.optionsHandle, graphicsItem.childUserData, graphicsItem.parentFilter, span.handlerToken);
            }
        }

        internal override void AllocateContext(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            {
                byte r, g, b, a;
                for (int count = 0; count < length; count++)
                {
                    a = (byte)((colors[colorOffset + count] >> 24) & 0xff);
                    r = (byte)((colors[colorOffset + count] >> 16) & 0xff);
                    g = (byte)((colors[colorOffset + count] >> 8) & 0xff);
                    b = (byte)(colors[colorOffset + count] & 0xff);
                    // Gray goes to the even byte and alpha to the odd byte of each pair. The three
                    // channels sum to at most 765, so their average always fits in a byte.
                    this.pixel[count * 2 + 0] = (byte)((r + g + b) / 3);
                    this.pixel[count * 2 + 1] = a;
                }
            }
            // The scratch offset is zero because the unpacked pixels are written from the start
            // of the buffer.
            this.currentGenerator.RebuildConfig(BlendTarget.Bitmap, (y - BlendTarget.Bounds.Y1) * BlendTarget.Width + (x - BlendTarget.Bounds.X1), length,
                this.pixel, 0, coverage, coverageOffset);
        }

        internal override void LoadView(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskStart)
        {
            byte[] sourceBitmap = ((PdfByteRenderingSurface)sourceSurface).Bitmap;

            int sourceIndex = sourceX;
            int maskStride = sourceSurface.Width;

            byte[] mask;

            // Without a mask, maskStride 0 and sourceIndex 0 reuse one all-255 row for every line.
            if (maskSurface == null)
            {
                maskStart = 0;
                sourceIndex = 0;
                maskStride = 0;
                mask = new byte[sourceSurface.Width];
                for (int count = 0; count < sourceSurface.Width; count++)
                    mask[count] = 255;
            }
            else
            {
                mask = ((PdfGray8RenderingSurface)maskSurface).Bitmap;
            }

            for (int y = 0; y < height; y++)
            {
                // The source offset doubles the pixel index because each source pixel takes two
                // bytes. For example, row 2 of Width 10 at sourceX 3 starts at (20 + 3) * 2 = 46.
                currentGenerator.RebuildConfig(BlendTarget.Bitmap, (y + destY - BlendTarget.Bounds.Y1) * BlendTarget.Width + (destX - BlendTarget.Bounds.X1), width,
                    sourceBitmap, ((y + sourceY - sourceSurface.Bounds.Y1) * sourceSurface.Width  + sourceX) * 2, mask, y * maskStride + sourceIndex);
            }
        }
    }
}
