/*
 * Writes into a strip surface of int pixels, one int array per row. Surface coordinates become a
 * row index by subtracting Bounds.Y1 and a column by subtracting Bounds.X1, and each row goes to
 * wrapperMap.InsertMethod. GenerateToolbar writes each cell of a span on its row and FindTemplate
 * writes one run of colors. SelectDisk copies a rectangle from another int strip surface row by
 * row, with an optional gray mask.
 */
namespace MivaFen.Render.Win {
    using MivaFen.Rendering.RenderingSurfaces;

    internal class DeviceLayout : ToolbarQueue {
        private PdfStripRenderingSurface<int> surface;

        internal DeviceLayout(PdfStripRenderingSurface<int> surface) {
            this.surface = surface;
        }

        internal override void GenerateToolbar(AddinHelper span) {
            int y = span.ConnectMemory;
            // ChangePlugin is called once, and cells are read from index 1 through that count
            // inclusive.
            for (int count = span.ChangePlugin(), i = 1; i <= count; i++) {
                DockingPaneSite cell = span.nameHandle[i];
                wrapperMap.InsertMethod(surface.Bitmap[y - surface.Bounds.Y1], cell.lastFont - surface.Bounds.X1, cell.lastPath,
                    span.pathSet, span.handlerInstance, cell.wrapperCount);
            }
        }

        internal override void FindTemplate(int x, int y, int length, int[] colors, int colorOffset, byte[] mask,
                                            int maskOffset) {
            this.wrapperMap.InsertMethod(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1,
                                       length, colors, colorOffset, mask, maskOffset);
        }

        internal override void SelectDisk(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
                                          int destX, int destY, IMaskRenderingSurface mask, int maskX) {
            int[][] sourceRows = (source as PdfStripRenderingSurface<int>).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // Without a mask, a single row of 255s as wide as the source serves every row, since
            // maskRowStep stays 0; maskOffset is 0 because that row is new.
            if (mask == null) {
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++) {
                    maskRows[0][i] = 255;
                }
            }
            else {
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int row = 0; row < height; row++) {
                // With Bounds.Y1 100 and destY 120, source row 0 lands in strip row 20.
                this.wrapperMap.InsertMethod(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width,
                                           sourceRows[row + sourceY - source.Bounds.Y1], sourceX, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
}
