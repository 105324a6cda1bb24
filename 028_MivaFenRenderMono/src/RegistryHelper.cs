/*
 * Draws into a 32-bit int surface by turning each destination (x, y) into a flat index, (y - top)
 * * stride + (x - left), and handing the spans to reasonID.ListLine. The segment, single-line and
 * block paths share this arithmetic and differ only in their source and mask data.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Images;
using MivaFen.Rendering;
using MivaFen.Core.ColorSpaces;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class RegistryHelper: EmulatorService
    {
        PdfIntRenderingSurface surface;

        internal RegistryHelper(PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }
        internal override void ShowAddin(IconScope scope)
        {
            int y = scope.OrderEmulator;
            int total = scope.OrderDatabase();
            int i = 1;
            ComponentLayout segment;
            for (; i <= total; i++)
            {
                segment = scope.parentLog[i];
                // Rows 1 through OrderDatabase() of parentLog are drawn on row y; bounds at (0,
                // 10), stride 200, y = 12 and segment start 30 give 2 * 200 + 30 = 430.
                reasonID.ListLine(surface.Bitmap, (y - surface.Bounds.Y1) * surface.versionSet + (segment.logLength - surface.Bounds.X1), segment.sessionHandle, scope.activeGenerator, scope.childColor, segment.currentLock);
            }
        }

        internal override void FindStub(int x, int y, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            this.reasonID.ListLine(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.versionSet + (x-this.surface.Bounds.X1), count, source, sourceOffset, mask, maskOffset);
        }

        internal override void SelectPartition(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface maskSurface, int maskX)
        {
            int[] gradientStrip = ((PdfIntRenderingSurface)source).Bitmap;
            int sourceProcessedLine = sourceX;
            int maskStep = source.versionSet;
            byte[] maskStrip;
            // Without a mask, one all-255 row as wide as the source is reused for every output
            // row, since maskStep 0 and offset 0 keep the mask index at 0.
            if (maskSurface == null)
            {
                maskX = 0;
                sourceProcessedLine = 0;
                maskStep = 0;
                maskStrip = new byte[source.versionSet];
                for (int i = 0; i < source.versionSet; i++)
                {
                    maskStrip[i] = 255;
                }
            }
            else
            {
                maskStrip = ((PdfGray8RenderingSurface)maskSurface).Bitmap;
            }
            for (int i = 0; i < height; i++)
            {
                // Mask rows advance by the source stride starting from sourceX, while the source
                // index is also offset by the source bounds.
                this.reasonID.ListLine(this.surface.Bitmap, (i + y - this.surface.Bounds.Y1) * this.surface.versionSet + (x - this.surface.Bounds.X1), width, gradientStrip, (i + sourceY - source.Bounds.Y1) * source.versionSet + (sourceX - source.Bounds.X1), maskStrip, i * maskStep + sourceProcessedLine);
            }           
        }
    }
}
