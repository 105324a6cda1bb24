/*
 * Writes into a single flat byte array, computing the destination index as (y − Y1)·Width + (x −
 * X1) and handing it to nextVersion.ToggleOptions. Colors are reduced to gray as the integer mean
 * of red, green and blue, both for single colors in JoinDeployment and for runs in EditPage.
 * SplitDirectory reads its source at twice the local pixel index.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen;
    using MivaFen.Rendering.RenderingSurfaces;

    class TreeNodeDictionary : ConfigAttribute
    {
        private PdfByteRenderingSurface renderingSurface;
        private byte[] color;
        private const int maxGlyphsOnLine = 16384;

        internal TreeNodeDictionary(PdfByteRenderingSurface renderingSurface)
        {
            this.renderingSurface = renderingSurface;
            // Scratch space for EditPage, at two bytes per pixel for up to 16384 pixels.
            this.color = new byte[maxGlyphsOnLine * 2];
        }

        /// <summary>
        /// Returns alpha in bits 8–15 and gray in the low byte; for example, 0xFF3060F0 gives
        /// (48+96+240)/3 = 128 and returns 0xFF80.
        /// </summary>
        internal override int JoinDeployment(int color)
        {
            var a = (byte)((color & 0xFF000000) >> 24);
            var r = (byte)((color & 0xFF0000) >> 16);
            var g = (byte)((color & 0xFF00) >> 8);
            var b = (byte)(color & 0xFF);

            var y = (byte)((r + g + b) / 3);

            return a << 8 | y;
        }

        internal override void AttachView(FunctionCollection coverage)
        {
            var scanLine = coverage.SaveAssistant;
            var spanCount = coverage.Connect();

            for (int i = 1; i <= spanCount; i++)
            {
                var scan = coverage.containerToken[i];
                this.nextVersion.ToggleOptions(this.renderingSurface.Bitmap, (scanLine - this.renderingSurface.Bounds.Y1) * this.renderingSurface.Width + (scan.syncObjectCollection - this.renderingSurface.Bounds.X1), scan.nodeInitialized, coverage.handlerToken, coverage.activeTimer, scan.categoryToken);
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
            byte a, r, g, b;

            for (int i = 0; i < invLength; i++)
            {
                a = (byte)((buffer[bufferIndex + i] >> 24) & 0xFF);
                r = (byte)((buffer[bufferIndex + i] >> 16) & 0xFF);
                g = (byte)((buffer[bufferIndex + i] >> 8) & 0xFF);
                b = (byte)(buffer[bufferIndex + i] & 0xFF);
                // Each pixel is stored with gray first and alpha second.
                this.color[2 * i] = (byte)((r + g + b) / 3);
                this.color[2 * i + 1] = a;
            }

            this.nextVersion.ToggleOptions(this.renderingSurface.Bitmap, (y - this.renderingSurface.Bounds.Y1) * this.renderingSurface.Width + (xCoverage - this.renderingSurface.Bounds.X1), invLength, this.color, 0, color, colorIndex);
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
            var rs = ((PdfByteRenderingSurface)renderingSurface).Bitmap;
            var xOffsetCalc = xRenderingSurfaceOffset;
            var widthCalc = renderingSurface.Width;

            byte[] m;

            // Without a mask, widthCalc and xOffsetCalc are 0, so every line reads one all-255 row
            // from index 0.
            if (mask == null)
            {
                xOffsetCalc = 0;
                widthCalc = 0;
                m = new byte[renderingSurface.Width];
                for (int i = 0; i < renderingSurface.Width; i++)
                {
                    m[i] = 255;
                }
            }
            else
            {
                // A mask must be a PdfGray8RenderingSurface; line i reads it at i times the source
                // width plus the source x offset.
                m = ((PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // The source index is the local pixel index times 2, two bytes per source pixel,
                // while the destination index is not doubled.
                this.nextVersion.ToggleOptions(
                    this.renderingSurface.Bitmap,
                    (i + yOffset - this.renderingSurface.Bounds.Y1) * this.renderingSurface.Width + (xOffset - this.renderingSurface.Bounds.X1),
                    width,
                    rs,
                    ((i + yRenderingSurfaceOffset - renderingSurface.Bounds.Y1) * renderingSurface.Width + (xRenderingSurfaceOffset - renderingSurface.Bounds.X1)) * 2,
                    m,
                    i * widthCalc + xOffsetCalc);
            }
        }
    }
}
