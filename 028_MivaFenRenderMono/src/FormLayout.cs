/*
 * Renders into a strip surface whose Bitmap is an array of byte rows, each pixel stored as a gray
 * byte and an alpha byte, handing writes to the inherited rootVersion through EditComponent.
 * FindContext turns 32-bit colors into gray/alpha pairs in a reusable buffer, UpdateTreeNode
 * reduces one color the same way, and EnablePath copies rectangles row by row from a SymbolFactory
 * source under an optional strip mask. ClearBitmap selects the row array from DisconnectDomain and
 * forwards each numbered coverage span into it.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class FormLayout : CommandService
    {
        private PdfGray8StripRenderingSurface surface;

        private byte[] pixelBuffer;

        /// <summary>
        /// Limits one FindContext call to 65536 pixels, so the staging buffer is 131072 bytes.
        /// </summary>
        private const int MaxPixelCount = 65536;

        internal FormLayout(PdfGray8StripRenderingSurface surface) 
        {
            this.surface = surface;
            
            this.pixelBuffer = new byte[2 * MaxPixelCount];
        }

        /// <summary>
        /// Example: 0x00FFFFFF gives alpha 0 and gray 255, returned as 0x00FF.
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

            for(int spanIndex=1; spanIndex<=rightDelimiter; spanIndex++)
            {
                DeploymentLoader descriptor = temporaryWorkspaceToken.handlerInstance[spanIndex];

                // The row is chosen as row − Y1 and only the column offset, column − X1, goes to
                // EditComponent.
                this.rootVersion.EditComponent(this.surface.Bitmap[currentObserver - this.surface.Bounds.Y1], descriptor.activeUserData - this.surface.Bounds.X1, descriptor.generatorHandle, temporaryWorkspaceToken.nextQuery, temporaryWorkspaceToken.syncObjectSet, descriptor.filterList);
            }
        }

        internal override void FindContext(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            byte operationStatus, changeHandlerResult, changeSummaryMemento, liveView;

            byte[][] registeredHandlers;

            for (int syncObjectIndex = 0; syncObjectIndex < count; syncObjectIndex++)
            {
                liveView = (byte)((colors[colorOffset + syncObjectIndex] >> 24) & 0xFF);

                operationStatus = (byte)((colors[colorOffset + syncObjectIndex] >> 16) & 0xFF);
                
                changeHandlerResult = (byte)((colors[colorOffset + syncObjectIndex] >> 8) & 0xFF);

                changeSummaryMemento = (byte)((colors[colorOffset + syncObjectIndex] >> 0) & 0xFF);

                // Even bytes hold the mean of the three low color bytes and odd bytes hold the top
                // byte.
                this.pixelBuffer[2 * syncObjectIndex + 0] = (byte)((operationStatus + changeHandlerResult + changeSummaryMemento) / 3);

                this.pixelBuffer[2 * syncObjectIndex + 1] = liveView;
            }

            // The row array is read once and then indexed by y − Y1.
            registeredHandlers = this.surface.Bitmap;

            // The packed buffer is filled from index 0, so it is passed with an offset of 0.
            this.rootVersion.EditComponent(registeredHandlers[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.pixelBuffer, 0, coverage , coverageOffset);
        }
        
        internal override void EnablePath(PdfRenderingSurface source, int sourceX, int sourceY, int copyWidth, int copyHeight, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
        {
            // The source must be a SymbolFactory, whose Bitmap is also an array of byte rows; any
            // other type gives null and throws.
            byte[][] sourceBitmap = (source as SymbolFactory).Bitmap;

            int maskOffset = sourceX;

            // maskWidth works as a row multiplier: 0 keeps every line on the single opaque row
            // built below, 1 steps through the mask's rows.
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

            byte[][] registeredHandlers = this.surface.Bitmap;

            for (int pendingStatus = 0; pendingStatus < copyHeight; pendingStatus++)
            {
                // Within each row the source offset is sourceX × 2 bytes, while the mask offset
                // stays sourceX because mask rows hold one byte per pixel.
                this.rootVersion.EditComponent(registeredHandlers[(pendingStatus + destinationY - this.surface.Bounds.Y1)], destinationX - this.surface.Bounds.X1, copyWidth, sourceBitmap[pendingStatus + sourceY - source.Bounds.Y1], sourceX * 2, maskBitmap[pendingStatus * maskWidth], maskOffset);
            }
        }
    }
}
