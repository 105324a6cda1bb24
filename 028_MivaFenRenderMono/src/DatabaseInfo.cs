/*
 * Renders into a byte-array surface with two bytes per pixel, a gray byte followed by an alpha
 * byte, passing every write to the inherited rootVersion through ClearPlugin. FindContext packs
 * 32-bit colors into gray/alpha pairs in a reusable buffer first. UpdateTreeNode performs the same
 * reduction on a single color. EnablePath copies rectangles from another byte surface row by row
 * with an optional mask. ClearBitmap walks the coverage spans of one RegistrySite row, numbered
 * from 1 to the count OpenXmlFile returns.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class DatabaseInfo : CommandService
    {
        private PdfByteRenderingSurface surface;

        private byte[] pixelBuffer;

        /// <summary>
        /// A FindContext call must not pass more pixels than this, since the staging buffer holds
        /// exactly two bytes per pixel.
        /// </summary>
        private const int MaxPixelCount = 16384;

        internal DatabaseInfo(PdfByteRenderingSurface surface) 
        {
            this.surface = surface;

            this.pixelBuffer = new byte[2 * MaxPixelCount];
        }

        /// <summary>
        /// Example: 0xFF102030 gives alpha 0xFF and gray (0x10 + 0x20 + 0x30) / 3 = 0x20, returned
        /// as 0xFF20.
        /// </summary>
        internal override int UpdateTreeNode(int color)
        {
            byte operationStatus = (byte)((color >> 24) & 0xFF);

            byte changeHandlerResult = (byte)((color >> 16) & 0xFF);

            byte changeSummaryMemento = (byte)((color >> 8) & 0xFF);

            byte liveView = (byte)((color >> 0) & 0xFF);

            byte mediaRelationship = (byte)((changeHandlerResult + changeSummaryMemento + liveView) / 3);

            return operationStatus << 8 | mediaRelationship;
        }

        internal override void ClearBitmap(RegistrySite temporaryWorkspaceToken)
        {
            int currentObserver = temporaryWorkspaceToken.DisconnectDomain;

            int rightDelimiter = temporaryWorkspaceToken.OpenXmlFile();

            for (int spanIndex = 1; spanIndex <= rightDelimiter; spanIndex++)
            {
                DeploymentLoader descriptor = temporaryWorkspaceToken.handlerInstance[spanIndex];

                // Destination offsets here are in bytes, the pixel index doubled: with X1 = 100,
                // Y1 = 50 and Width 200, row 52 and column 110 give (2 × 200 + 10) × 2 = 820.
                this.rootVersion.ClearPlugin(this.surface.Bitmap, ((currentObserver - this.surface.Bounds.Y1) * this.surface.Width + (descriptor.activeUserData - this.surface.Bounds.X1)) * 2, descriptor.generatorHandle, temporaryWorkspaceToken.nextQuery, temporaryWorkspaceToken.syncObjectSet, descriptor.filterList);
            }
        }

        internal override void FindContext(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            {
                byte operationStatus, changeHandlerResult, changeSummaryMemento, liveView;

                for (int syncObjectIndex = 0; syncObjectIndex < count; syncObjectIndex++)
                {
                    liveView = (byte)((colors[colorOffset + syncObjectIndex] >> 24) & 0xFF);

                    operationStatus = (byte)((colors[colorOffset + syncObjectIndex] >> 16) & 0xFF);
                    
                    changeHandlerResult = (byte)((colors[colorOffset + syncObjectIndex] >> 8) & 0xFF);

                    changeSummaryMemento = (byte)((colors[colorOffset + syncObjectIndex] >> 0) & 0xFF);

                    // The gray byte is the integer mean of bits 16-23, 8-15 and 0-7, with the top
                    // byte kept as the alpha that follows it.
                    this.pixelBuffer[2 * syncObjectIndex + 0] = (byte)((operationStatus + changeHandlerResult + changeSummaryMemento) / 3);

                    this.pixelBuffer[2 * syncObjectIndex + 1] = liveView;
                }
            }

            // The packed buffer starts at 0, so it is passed with an offset of 0.
            this.rootVersion.ClearPlugin(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2, count, this.pixelBuffer, 0, coverage, coverageOffset);
        }
        
        internal override void EnablePath(PdfRenderingSurface source, int sourceX, int sourceY, int copyWidth, int copyHeight, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
        {
            // Only a PdfByteRenderingSurface works as source; the as cast gives null for anything
            // else and Bitmap then throws.
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;

            int maskOffset = sourceX;

            int width = source.Width;

            byte[] maskBitmap;

            // A missing mask is replaced by one row of 255s, with stride and offset 0 so the same
            // row is reused for each line.
            if (mask == null)
            {
                maskOffset = 0;

                width = 0;

                maskBitmap = new byte[source.Width];

                for (int syncObjectIndex = 0; syncObjectIndex < maskBitmap.Length; syncObjectIndex++)
                {
                    maskBitmap[syncObjectIndex] = 255;
                }
            }
            else
            {    
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int pendingStatus = 0; pendingStatus < copyHeight; pendingStatus++)
            {
                // Both bitmaps are addressed in bytes at two per pixel, while the mask index r ×
                // source.Width + sourceX counts single bytes.
                this.rootVersion.ClearPlugin(this.surface.Bitmap, ((pendingStatus + destinationY - this.surface.Bounds.Y1) * this.surface.Width + (destinationX - this.surface.Bounds.X1)) * 2, copyWidth, sourceBitmap, ((pendingStatus + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBitmap, (pendingStatus) * width + maskOffset);
            }
        }
    }
}
