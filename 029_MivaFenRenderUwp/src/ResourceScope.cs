/*
 * Draws into a TemplateOptions surface whose rows hold two bytes per pixel, gray then alpha.
 * Incoming colors are packed ARGB ints, reduced to the plain average of red, green and blue. Every
 * row operation goes to nextVariable.DeleteSelection with the destination row, a byte offset of (x
 * - Bounds.X1) * 2, the pixel count and a coverage line with its offset.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ResourceScope : WindowAttribute
    {
        private TemplateOptions renderingSurface;
        private byte[] spanColors;
        private const int snapToMaskBufferLength = 256 * 256;

        internal ResourceScope(TemplateOptions renderingSurface)
        {
            this.renderingSurface = renderingSurface;
            this.spanColors = new byte[2 * snapToMaskBufferLength];
        }

        internal override int OrderConnection(int s)
        {
            // Packs alpha above the gray average: 0xFF306090 has gray (48 + 96 + 144) / 3 = 96,
            // giving 0xFF60.
            var a = (byte)((s >> 24) & 255);
            var r = (byte)((s >> 16) & 255);
            var g = (byte)((s >> 8) & 255);
            var b = (byte)(s & 255);
            var gray = (byte)((r + g + b) / 3);
            return (a << 8) | gray;
        }

        /// <summary>
        /// Writes each span of the row held by maskLineCount, passing its variablePosition, its
        /// byte line and the span's relative start.
        /// </summary>
        internal override void FormatSolution(EmulatorInfo maskLineCount)
        {
            var relativeY = maskLineCount.DetachForm;
            var spansCount = maskLineCount.BatchBuildOutline();

            for (int i = 1; i <= spansCount; i++)
            {
                AspectStream scanLine = maskLineCount.parentId[i];
                nextVariable.DeleteSelection(renderingSurface.Bitmap[relativeY - renderingSurface.Bounds.Y1],
                              (scanLine.uriDisposed - renderingSurface.Bounds.X1) * 2,
                              scanLine.childFilter,
                              maskLineCount.variablePosition,
                              maskLineCount.keywordsInitialized,
                              scanLine.addressDisposed);
            }
        }

        /// <summary>
        /// spanColors holds 2 * 65536 bytes, so count may be at most 65536; each ARGB value becomes
        /// a gray byte followed by an alpha byte before one call writes the run at x, y.
        /// </summary>
        internal override void ClearConfig(int x, int y, int count, int[] cmyk, int scanLineOffset, byte[] maskLine, int snapToMask)
        {
            byte gray;
            byte alpha;

            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((cmyk[scanLineOffset + i] >> 24) & 255);
                var r = (byte)((cmyk[scanLineOffset + i] >> 16) & 255);
                var g = (byte)((cmyk[scanLineOffset + i] >> 8) & 255);
                var b = (byte)(cmyk[scanLineOffset + i] & 255);
                gray = (byte)((r + g + b) / 3);
                spanColors[2 * i] = gray;
                spanColors[2 * i + 1] = alpha;
            }

            var destinationStride = renderingSurface.Bitmap;

            nextVariable.DeleteSelection(destinationStride[y - renderingSurface.Bounds.Y1],
                          (x - renderingSurface.Bounds.X1) * 2,
                          count,
                          spanColors,
                          0,
                          maskLine,
                          snapToMask);
        }

        /// <summary>
        /// Passes opacityHeight rows of another TemplateOptions surface, from opacityX, opacityY,
        /// to DeleteSelection at renderingSurfaceX, renderingSurfaceY on this one.
        /// </summary>
        internal override void SplitDeployment(PdfRenderingSurface renderingSurface,
                                int opacityX,
                                int opacityY,
                                int opacityWidth,
                                int opacityHeight,
                                int renderingSurfaceX,
                                int renderingSurfaceY,
                                IMaskRenderingSurface maskSurface,
                                int maskColor)
        {
            var source = (renderingSurface as TemplateOptions).Bitmap;
            var sourceStride = opacityX;
            var sourceOffsetY = 0;
            byte[][] mask;

            if (maskSurface == null)
            {
                // Without a mask, one row of renderingSurface.filterPosition bytes set to 255 is
                // built, and sourceStride 0 makes each line read it from its start.
                maskColor = 0;
                sourceStride = 0;
                mask = new byte[1][];
                mask[0] = new byte[renderingSurface.filterPosition];
                for (int i = 0; i < renderingSurface.filterPosition; i++)
                {
                    mask[0][i] = 255;
                }
            }
            else
            {
                // With a mask, sourceOffsetY 1 makes line y use row y of the gray strip bitmap
                // from offset opacityX, while 0 keeps mask[0] for every line.
                sourceOffsetY = 1;
                mask = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            var destinationStride = this.renderingSurface.Bitmap;

            for (int y = 0; y < opacityHeight; y++)
            {
                nextVariable.DeleteSelection(destinationStride[y + renderingSurfaceY - this.renderingSurface.Bounds.Y1],
                              (renderingSurfaceX - this.renderingSurface.Bounds.X1) * 2,
                              opacityWidth,
                              source[y + opacityY - renderingSurface.Bounds.Y1],
                              (opacityX - renderingSurface.Bounds.X1) * 2,
                              mask[y * sourceOffsetY],
                              sourceStride);
            }
        }
    }
}
