/*
 * Writes spans into a strip surface of int rows, one int per pixel, handing each operation to
 * variableCollection.AddClient. Columns are plain pixel indices, x - Bounds.X1, and the row is y -
 * Bounds.Y1. Packed colors pass through unchanged, so no scratch buffer is needed. Copies from
 * another int strip surface use an optional gray strip mask.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class WindowSerializer : EditorEventArgs
    {
        private PdfStripRenderingSurface<int> surface;
        
        internal WindowSerializer(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void DeleteBitmap(DirectoryOptions row)
        {
            var y = row.CloneRegistry;
            var count = row.ProcessBookmark();
            
            // Segments run from index 1 through the count returned by ProcessBookmark.
            for (var i = 1; i <= count; i++)
            {
                var segment = row.propStoreCache[i];
                variableCollection.AddClient(this.surface.Bitmap[y - this.surface.Bounds.Y1], segment.managerMap - this.surface.Bounds.X1, segment.logCache, row.currentTimer, row.messageToken, segment.optionsSet);
            }
        }

        internal override void SplitAddin(int x, int y, int count, int[] colors, int colorOffset, byte[] alpha, int alphaOffset)
        {
            this.variableCollection.AddClient(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, colors, colorOffset, alpha, alphaOffset);
        }

        internal override void ChangeTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            var sourceRows = ((PdfStripRenderingSurface<int>)source).Bitmap;
            var maskX = sourceX;

            var mask = 0;
            byte[][] maskRows;

            // With no mask, one row of 255s sized to source.node gives full coverage, and mask
            // stays 0 so every row reads that row from index 0. With a mask, mask is 1 and row i
            // of the gray surface is read from column sourceX.
            if (maskSurface == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.node];

                for (var i = 0; i < source.node; i++)
                {
                    maskRows[0][i] = 255;
                }
                
            }
            else
            {
                mask = 1;
                maskRows = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }

            for (var i = 0; i < height; i++)
            {
                // Source and destination columns are both counted in whole pixels here, with no
                // byte multiplier.
                this.variableCollection.AddClient(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX, maskRows[i * mask], maskX);
            }
        }
    }
}
