/*
 * Writes spans, color runs and blocks into a strip surface of byte rows, handing each row to
 * nextVersion.ResolveCommand. The destination column offset is the surface-local x times 3, while
 * SplitDirectory reads its source at four bytes per pixel. Rows are located by subtracting
 * Bounds.Y1, and when no mask is given a single all-255 row serves every line.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen;
    using MivaFen.Rendering.RenderingSurfaces;

    class StoreTable : ConfigAttribute
    {
        private PdfStripRenderingSurface<byte> renderingSurface;
        private byte[] color;
        private const int maxGlyphsOnLine = 65536;

        internal StoreTable(PdfStripRenderingSurface<byte> renderingSurface)
        {
            this.renderingSurface = renderingSurface;
            // Scratch space for EditPage, at four bytes per pixel for up to 65536 pixels; longer
            // runs do not fit.
            this.color = new byte[maxGlyphsOnLine * 4];
        }

        internal override void AttachView(FunctionCollection coverage)
        {
            var scanLine = coverage.SaveAssistant;
            var spanCount = coverage.Connect();

            for (int i = 1; i <= spanCount; i++)
            {
                var scan = coverage.containerToken[i];
                this.nextVersion.ResolveCommand(this.renderingSurface.Bitmap[scanLine - this.renderingSurface.Bounds.Y1], (scan.syncObjectCollection - this.renderingSurface.Bounds.X1) * 3, scan.nodeInitialized, coverage.handlerToken, coverage.activeTimer, scan.categoryToken);
            }
        }

        internal override void EditPage(
            int xCoverage,
            int y,
            int invLength,
            int[] buffer,
            int bufferIndex,
            byte[] color,
            int colorIndex)
        {
            // Unpacks each int into four bytes with the top byte moved last: 0x80FF4020 becomes
            // FF, 40, 20, 80.
            for (int i = 0; i < invLength; i++)
            {
                this.color[4 * i + 3] = (byte)((buffer[bufferIndex + i] >> 24) & 0xFF);
                this.color[4 * i] = (byte)((buffer[bufferIndex + i] >> 16) & 0xFF);
                this.color[4 * i + 1] = (byte)((buffer[bufferIndex + i] >> 8) & 0xFF);
                this.color[4 * i + 2] = (byte)(buffer[bufferIndex + i] & 0xFF);
            }

            // The unpacked run always starts at index 0 of the scratch buffer.
            this.nextVersion.ResolveCommand(this.renderingSurface.Bitmap[y - this.renderingSurface.Bounds.Y1], (xCoverage - this.renderingSurface.Bounds.X1) * 3, invLength, this.color, 0, color, colorIndex);
        }

        internal override void SplitDirectory(
            PdfRenderingSurface renderingSurface,
            int xRenderingSurfaceOffset,
            int yRenderingSurfaceOffset,
            int width,
            int height,
            int xOffset,
            int yOffset,
            IMaskRenderingSurface mask,
            int maskPixelOffset)
        {
            var rs = ((PdfStripRenderingSurface<byte>)renderingSurface).Bitmap;
            var xOffsetCalc = xRenderingSurfaceOffset;
            var inc = 0;

            byte[][] m;

            // Without a mask, xOffsetCalc 0 and inc 0 make every line read the same all-255 row
            // from its start.
            if (mask == null)
            {
                xOffsetCalc = 0;
                m = new byte[1][];
                m[0] = new byte[renderingSurface.Width];
                for (int i = 0; i < renderingSurface.Width; i++)
                {
                    m[0][i] = 255;
                }
            }
            else
            {
                // With a mask, which must be a PdfGray8StripRenderingSurface, line i reads mask
                // row i at the source x offset.
                inc = 1;
                m = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // The destination offset uses 3 bytes per pixel and the source offset uses 4, each
                // after subtracting its own surface's Bounds.X1.
                this.nextVersion.ResolveCommand(this.renderingSurface.Bitmap[i + yOffset - this.renderingSurface.Bounds.Y1], (xOffset - this.renderingSurface.Bounds.X1) * 3, width, rs[i + yRenderingSurfaceOffset - renderingSurface.Bounds.Y1], (xRenderingSurfaceOffset - renderingSurface.Bounds.X1) * 4, m[i * inc], xOffsetCalc);
            }
        }
    }
}
