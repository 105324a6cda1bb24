/*
 * Renders into a byte-array surface with four bytes per pixel, writing through the inherited
 * rootVersion's SortPane. FindContext unpacks packed 32-bit colors into a reusable
 * four-byte-per-pixel buffer before the call, and EnablePath copies rectangles row by row from
 * another four-byte surface under an optional mask. ClearBitmap forwards the coverage spans of one
 * RegistrySite row.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class PluginSet : CommandService
    {
        private PdfByteRenderingSurface surface;

        private byte[] pixelBuffer;

        /// <summary>
        /// Allows up to 32768 pixels per FindContext call, for a staging buffer of 131072 bytes.
        /// </summary>
        private const int MaxPixelCount = 32768;

        internal PluginSet(PdfByteRenderingSurface surface) 
        {
            this.surface = surface;
            this.pixelBuffer = new byte[4 * MaxPixelCount];
        }

        internal override void ClearBitmap(RegistrySite temporaryWorkspaceToken)
        {
            int currentObserver = temporaryWorkspaceToken.DisconnectDomain;

            int rightDelimiter = temporaryWorkspaceToken.OpenXmlFile();

            for (int spanIndex = 1; spanIndex <= rightDelimiter; spanIndex++)
            {
                DeploymentLoader descriptor = temporaryWorkspaceToken.handlerInstance[spanIndex];

                // Byte offset is the pixel index times 4: with X1 = 10, Y1 = 0 and Width 50, row 1
                // and column 12 give (50 + 2) × 4 = 208.
                this.rootVersion.SortPane(this.surface.Bitmap, ((currentObserver - this.surface.Bounds.Y1) * this.surface.Width + (descriptor.activeUserData - this.surface.Bounds.X1))*4, descriptor.generatorHandle, temporaryWorkspaceToken.nextQuery, temporaryWorkspaceToken.syncObjectSet, descriptor.filterList);
            }
        }

        internal override void FindContext(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            for (int syncObjectIndex = 0; syncObjectIndex < count; syncObjectIndex++)
            {
                // The top byte is staged last, after the bytes from bits 16-23, 8-15 and 0-7.
                this.pixelBuffer[4 * syncObjectIndex + 3] = (byte)((colors[colorOffset + syncObjectIndex] >> 24) & 0xFF);

                this.pixelBuffer[4 * syncObjectIndex + 0] = (byte)((colors[colorOffset + syncObjectIndex] >> 16) & 0xFF);
                
                this.pixelBuffer[4 * syncObjectIndex + 1] = (byte)((colors[colorOffset + syncObjectIndex] >> 8) & 0xFF);

                this.pixelBuffer[4 * syncObjectIndex + 2] = (byte)((colors[colorOffset + syncObjectIndex] >> 0) & 0xFF);
            }
            
            // The staged run starts at index 0 of the buffer, and source and destination share the
            // same four-byte layout.
            this.rootVersion.SortPane(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1))*4, count, this.pixelBuffer, 0, coverage , coverageOffset);
        }

        internal override void EnablePath(PdfRenderingSurface source, int sourceX, int sourceY, int copyWidth, int copyHeight, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;

            int maskOffset = sourceX;

            int width = source.Width;

            byte[] maskBitmap;

            if (mask == null)
            {
                maskOffset = 0;

                width = 0;

                // With no mask, one row of 255s is built, and zero stride and offset make every
                // line reuse it.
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
                // Source and destination offsets are both pixel indices times 4, while the mask
                // index r × source.Width + sourceX counts single bytes.
                this.rootVersion.SortPane(this.surface.Bitmap, ((pendingStatus + destinationY - this.surface.Bounds.Y1) * this.surface.Width + (destinationX - this.surface.Bounds.X1)) * 4, copyWidth, sourceBitmap, ((pendingStatus + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskBitmap, (pendingStatus ) * width + maskOffset);
            }
        }
    }
}
