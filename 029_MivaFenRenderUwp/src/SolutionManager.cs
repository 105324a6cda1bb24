/*
 * Blends into a strip surface of int pixels, one int array per row, so it needs neither gray
 * conversion nor doubled offsets. FormatAssembly passes each span of a scanline, IncreaseServer a
 * run of ARGB ints, and FindMenu a rectangle from another int strip surface row by row. All of
 * them go to categoryID.SplitBuilder, with the row picked by y - Y1 and the column by x - X1.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
namespace MivaFen.Render.Uwp {
    internal class SolutionManager : NetworkToken {
        private PdfStripRenderingSurface<int> surface;

        internal SolutionManager(PdfStripRenderingSurface<int> surface) {
            this.surface = surface;
        }

        internal override void FormatAssembly(ToolboxType scanline) {
            int y = scanline.TestNetwork;
            int count = scanline.ConnectView();
            for (int i = 1; i <= count; i++) {
                DomainQueue context = scanline.syncObjectToken[i];
                categoryID.SplitBuilder(surface.Bitmap[y - surface.Bounds.Y1], context.lineSet - surface.Bounds.X1,
                        context.colorInitialized, scanline.rootAddress, scanline.outputAvailable, context.cancelInitialized);
            }
        }

        /// <summary>
        /// pixels go through unchanged at their own offset, and the coverage array and offset are
        /// passed as given.
        /// </summary>
        internal override void IncreaseServer (int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset) {
            this.categoryID.SplitBuilder(surface.Bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1,
                    count, pixels, pixelOffset, coverage, coverageOffset);
        }

        internal override void FindMenu(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskX) {
            int[][] sourcePixelMap = (source as PdfStripRenderingSurface<int>).Bitmap;
            int maskMapWidth = sourceX;
            int maskMapXFactor = 0;

            byte[][] maskPixelMap;
            // Without a mask, one all-0xff row of source.Width bytes serves every row, since
            // factor 0 always selects row 0 and the start is 0. With a mask, row l uses mask row l
            // from column sourceX.
            if (mask == null) {
                maskX = 0;
                maskMapWidth = 0;
                maskPixelMap = new byte[1][];
                maskPixelMap[0] = new byte[source.Width];
                for (int i = 0; i < maskPixelMap[0].Length; i++) {
                    maskPixelMap[0][i] = 0xff;
                }
            }
            else {
                maskMapXFactor = 1;
                maskPixelMap = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int l = 0; l < height; l++) {
                this.categoryID.SplitBuilder(surface.Bitmap[(l + targetY) - surface.Bounds.Y1], (targetX - surface.Bounds.X1),
                        width, sourcePixelMap[(l + sourceY) - source.Bounds.Y1], (sourceX - source.Bounds.X1), maskPixelMap[l * maskMapXFactor], maskMapWidth);
            }
        }
	}
}
