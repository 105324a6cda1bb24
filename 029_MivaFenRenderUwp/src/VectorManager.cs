/*
 * Draws into a PdfStripRenderingSurface<byte> whose rows take four bytes per pixel, packed here in
 * R, G, B, A order. It follows the same scheme as ResourceScope but keeps all four channels. Every
 * row operation goes to nextVariable.OpenTeltanex with byte offsets of (x - Bounds.X1) * 4.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class VectorManager : WindowAttribute
    {
        private PdfStripRenderingSurface<byte> renderingSurface;
        private byte[] spanColors;
        private const int snapToMaskBufferLength = 256 * 256;

        internal VectorManager(PdfStripRenderingSurface<byte> renderingSurface)
        {
            this.renderingSurface = renderingSurface;
            this.spanColors = new byte[4 * snapToMaskBufferLength];
        }

        /// <summary>
        /// Hands each span of maskLineCount's row to OpenTeltanex with variablePosition, the byte
        /// line and the span's relative start.
        /// </summary>
        internal override void FormatSolution(EmulatorInfo maskLineCount)
        {
            var relativeY = maskLineCount.DetachForm;
            var spansCount = maskLineCount.BatchBuildOutline();

            for (int i = 1; i <= spansCount; i++)
            {
                AspectStream scanLine = maskLineCount.parentId[i];
                nextVariable.OpenTeltanex(renderingSurface.Bitmap[relativeY - renderingSurface.Bounds.Y1],
                              (scanLine.uriDisposed - renderingSurface.Bounds.X1) * 4,
                              scanLine.childFilter,
                              maskLineCount.variablePosition,
                              maskLineCount.keywordsInitialized,
                              scanLine.addressDisposed);
            }
        }

        /// <summary>
        /// spanColors has 4 * 65536 bytes, so count may be at most 65536; bits 16, 8 and 0 go to
        /// bytes 0, 1 and 2, and alpha from bits 24 goes to byte 3.
        /// </summary>
        internal override void ClearConfig(int x, int y, int count, int[] cmyk, int scanLineOffset, byte[] maskLine, int snapToMask)
        {
            for (int i = 0; i < count; i++)
            {
                spanColors[4 * i + 3] = (byte)((cmyk[scanLineOffset + i] >> 24) & 255);
                spanColors[4 * i] = (byte)((cmyk[scanLineOffset + i] >> 16) & 255);
                spanColors[4 * i + 1] = (byte)((cmyk[scanLineOffset + i] >> 8) & 255);
                spanColors[4 * i + 2] = (byte)(cmyk[scanLineOffset + i] & 255);
            }

            nextVariable.OpenTeltanex(renderingSurface.Bitmap[y - renderingSurface.Bounds.Y1],
                          (x - renderingSurface.Bounds.X1) * 4,
                          count,
                          spanColors,
                          0,
                          maskLine,
                          snapToMask);
        }

        /// <summary>
        /// Sends opacityHeight rows of another byte strip surface to OpenTeltanex, reading each
        /// from (opacityX - Bounds.X1) * 4 of that surface.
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
            var source = (renderingSurface as PdfStripRenderingSurface<byte>).Bitmap;
            var sourceStride = opacityX;
            var sourceOffsetY = 0;
            byte[][] mask;

            // Without a mask, one row of 255s as long as the source's filterPosition serves every
            // line, since sourceOffsetY 0 makes mask[y * 0] always mask[0] and sourceStride 0
            // reads it from the start.
            if (maskSurface == null)
            {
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
                // With a mask, line y reads row y of the gray strip bitmap from offset opacityX.
                sourceOffsetY = 1;
                mask = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int y = 0; y < opacityHeight; y++)
            {
                nextVariable.OpenTeltanex(this.renderingSurface.Bitmap[y + renderingSurfaceY - this.renderingSurface.Bounds.Y1],
                              (renderingSurfaceX - this.renderingSurface.Bounds.X1) * 4,
                              opacityWidth,
                              source[y + opacityY - renderingSurface.Bounds.Y1],
                              (opacityX - renderingSurface.Bounds.X1) * 4,
                              mask[y * sourceOffsetY],
                              sourceStride);
            }
        }
    }
}
