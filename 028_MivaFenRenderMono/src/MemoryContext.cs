/*
 * Renders into a strip surface of int rows, one packed 32-bit color per pixel, so colors reach the
 * inherited rootVersion's SortPane without any conversion. ClearBitmap forwards each coverage span
 * of one RegistrySite row, FindContext passes a color run straight through, and EnablePath copies
 * a rectangle row by row from another int strip surface under an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class MemoryContext : CommandService
    {
        private PdfStripRenderingSurface<int> surface;

        internal MemoryContext(PdfStripRenderingSurface<int> surface) 
        {
            this.surface = surface;
        }
        
        internal override void ClearBitmap(RegistrySite temporaryWorkspaceToken)
        {
            int currentObserver = temporaryWorkspaceToken.DisconnectDomain;

            int rightDelimiter = temporaryWorkspaceToken.OpenXmlFile();

            for (int spanIndex = 1; spanIndex <= rightDelimiter; spanIndex++)
            {
                DeploymentLoader descriptor = temporaryWorkspaceToken.handlerInstance[spanIndex];

                // Offsets count ints, so the column is just the span's activeUserData minus X1.
                this.rootVersion.SortPane(this.surface.Bitmap[currentObserver - this.surface.Bounds.Y1], descriptor.activeUserData - this.surface.Bounds.X1, descriptor.generatorHandle, temporaryWorkspaceToken.nextQuery, temporaryWorkspaceToken.syncObjectSet, descriptor.filterList);
            }
        }

        internal override void FindContext(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // The caller's colors array and offset are passed directly, with no staging buffer and
            // no limit on count here.
            this.rootVersion.SortPane(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, colors, colorOffset, coverage, coverageOffset);
        }

        
        internal override void EnablePath(PdfRenderingSurface source, int sourceX, int sourceY, int copyWidth, int copyHeight, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
        {
            // The source must be a PdfStripRenderingSurface<int>; other types give null from the
            // cast and then throw.
            int[][] sourceBitmap = (source as PdfStripRenderingSurface<int>).Bitmap;

            int maskOffset = sourceX;

            // Multiplier for the mask row: 0 reuses the one opaque row when no mask is given, 1
            // follows the copied rows.
            int maskWidth = 0;

            byte[][] maskBitmap;

            if (mask == null)
            {
                maskOffset = 0;

                maskBitmap = new byte[1][];

                maskBitmap[0] = new byte[source.Width];

                for (int syncObjectIndex = 0; syncObjectIndex < maskBitmap[0].Length; syncObjectIndex++)
                {
                    maskBitmap[0][syncObjectIndex] = 255;
                }
            }
            else
            {
                maskWidth = 1;

                maskBitmap = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
        
            for (int pendingStatus = 0; pendingStatus < copyHeight; pendingStatus++)
            {
                // sourceX needs no scaling because each row element is already a whole pixel.
                this.rootVersion.SortPane(this.surface.Bitmap[pendingStatus + destinationY - this.surface.Bounds.Y1], destinationX - this.surface.Bounds.X1, copyWidth, sourceBitmap[pendingStatus + sourceY - source.Bounds.Y1], sourceX, maskBitmap[pendingStatus * maskWidth], maskOffset);
            }
        }
    }
}
