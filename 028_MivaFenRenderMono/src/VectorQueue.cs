/*
 * Renders into a strip surface of byte rows with three bytes per pixel, writing through the
 * inherited rootVersion's OpenPackage. FindContext unpacks 32-bit colors into a reusable
 * four-byte-per-pixel buffer, and EnablePath copies rectangles from a byte strip surface with four
 * bytes per pixel, using an optional strip mask. ClearBitmap picks the row named by
 * DisconnectDomain and forwards each numbered coverage span into it.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class VectorQueue : CommandService
    {
        private PdfStripRenderingSurface<byte> surface;

        private byte[] pixelBuffer;

        /// <summary>
        /// Up to 65536 pixels per FindContext call, so the staging buffer holds 262144 bytes.
        /// </summary>
        private const int MaxPixelCount = 65536;

        internal VectorQueue(PdfStripRenderingSurface<byte> surface) 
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
               
                // Inside the selected row the column becomes a byte offset: column 7 with X1 = 5
                // gives (7 − 5) × 3 = 6.
                this.rootVersion.OpenPackage(this.surface.Bitmap[currentObserver - this.surface.Bounds.Y1], (descriptor.activeUserData - this.surface.Bounds.X1) * 3, descriptor.generatorHandle, temporaryWorkspaceToken.nextQuery, temporaryWorkspaceToken.syncObjectSet, descriptor.filterList);
            }
        }

        internal override void FindContext(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            for (int syncObjectIndex = 0; syncObjectIndex < count; syncObjectIndex++)
            {
                // Bits 24-31 land at byte 3, after the bytes from bits 16-23, 8-15 and 0-7.
                this.pixelBuffer[4 * syncObjectIndex + 3] = (byte)((colors[colorOffset + syncObjectIndex] >> 24) & 0xFF);

                this.pixelBuffer[4 * syncObjectIndex + 0] = (byte)((colors[colorOffset + syncObjectIndex] >> 16) & 0xFF);
                
                this.pixelBuffer[4 * syncObjectIndex + 1] = (byte)((colors[colorOffset + syncObjectIndex] >> 8) & 0xFF);

                this.pixelBuffer[4 * syncObjectIndex + 2] = (byte)((colors[colorOffset + syncObjectIndex] >> 0) & 0xFF);
            }

            // A four-byte staged run is sent to a row that steps three bytes per pixel.
            this.rootVersion.OpenPackage(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, count, this.pixelBuffer, 0, coverage, coverageOffset);
        }

       
        internal override void EnablePath(PdfRenderingSurface source, int sourceX, int sourceY, int copyWidth, int copyHeight, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
        {
            // The source must be a PdfStripRenderingSurface<byte>; otherwise the cast yields null
            // and Bitmap throws.
            byte[][] sourceBitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;
            
            int maskOffset = sourceX;

            // Row multiplier for the mask: stays 0 for the single opaque row, becomes 1 to follow
            // the mask's rows.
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
                // Destination columns step three bytes and source columns four, while the mask
                // offset stays sourceX at one byte per pixel.
                this.rootVersion.OpenPackage(this.surface.Bitmap[pendingStatus + destinationY - this.surface.Bounds.Y1], (destinationX - this.surface.Bounds.X1) * 3, copyWidth, sourceBitmap[pendingStatus + sourceY - source.Bounds.Y1], sourceX * 4, maskBitmap[pendingStatus * maskWidth], maskOffset);
            }
        }
    }
}
