/*
 * Converts packed int pixels to two bytes, a truncated mean of the three colour bytes then alpha,
 * and writes them into a flat PdfByteRenderingSurface through pathSet.ClearVector. BuildAspect,
 * CheckVector and NavigateGroup give ClearVector the destination as a pixel index, (y − Y1) ×
 * Width + (x − X1), with no byte scaling. The backdrop offset in NavigateGroup is scaled by 2.
 * CheckVector's conversion goes through a scratch buffer shared by all calls on the instance.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{

    internal class PathScope : ResourceAttribute
    {
        private PdfByteRenderingSurface activeOptions;
        /// <summary>
        /// Scratch capacity 16384 pixels; the buffer holds two bytes per pixel.
        /// </summary>
        private const int messageCount = 1 << 14;

        private byte[] parentFilter;

        internal PathScope(PdfByteRenderingSurface activeOptions)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = new byte[2 * messageCount];
        }

        /// <summary>
        /// Packs alpha above the channel mean: alpha 255 with channels 0, 0, 0 gives 0xFF00, and
        /// alpha 0 with channels 255, 255, 255 gives 0x00FF.
        /// </summary>
        internal override int FindPane(int activeOptions)
        {
            var alpha = (byte)((activeOptions >> 24) & (byte)255);
            var red = (byte)((activeOptions >> 16) & (byte)255);
            var green = (byte)((activeOptions >> 8) & (byte)255);
            var blue = (byte)(activeOptions & (byte)255);

            var maskValue = (byte)((red + green + blue) / 3);

            return (alpha << 8) | maskValue;
        }

        internal override void BuildAspect(PathSettings activeOptions)
        {
            var activeIndex = activeOptions.ClearMenu;
            var pathCount = activeOptions.AddStub();

            for (var i = 1; i <= pathCount; i++)
            {
                var urlHandling = activeOptions.userDataHeader[i];

                // Destination index in pixels: Width 100, Bounds (10, 20), row 22 and x 15 give 2
                // × 100 + 5 = 205.
                this.pathSet.ClearVector(this.activeOptions.Bitmap, ((activeIndex - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (urlHandling.activeOptions - this.activeOptions.Bounds.X1), urlHandling.parentFilter, activeOptions.urlEnabled, activeOptions.activePropStore, urlHandling.messageCount);
            }
        }

        internal override void CheckVector(int activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;

            for (var i = 0; i < messageCount; i++)
            {
                alpha = (byte)((cancelID[versionPosition + i] >> 24) & (byte)255);
                red = (byte)((cancelID[versionPosition + i] >> 16) & (byte)255);
                green = (byte)((cancelID[versionPosition + i] >> 8) & (byte)255);
                blue = (byte)(cancelID[versionPosition + i] & (byte)255);

                // Each pixel becomes gray then alpha at positions 2i and 2i + 1, so a span of n
                // pixels fills the first 2n scratch bytes.
                this.parentFilter[2 * i] = (byte)((red + green + blue) / 3);
                this.parentFilter[(2 * i) + 1] = alpha;
            }
                
            // The scratch is read from its start; the destination stays in pixels.
            this.pathSet.ClearVector(this.activeOptions.Bitmap, ((parentFilter - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (activeOptions - this.activeOptions.Bounds.X1), messageCount, this.parentFilter, 0, pathSet, namesInstance);
        }

        /// <summary>
        /// The backdrop must be a PdfByteRenderingSurface and any mask a PdfGray8RenderingSurface;
        /// other types make the casts throw InvalidCastException.
        /// </summary>
        internal override void NavigateGroup(PdfRenderingSurface activeOptions, int parentFilter, int messageCount, int cancelID, int versionPosition, int pathSet, int namesInstance, IMaskRenderingSurface pathInitialized, int lastFilter)
        {
            var backdropBitmap = ((PdfByteRenderingSurface)activeOptions).Bitmap;

            var offsetX = parentFilter;

            var backdropStride = activeOptions.Width;

            byte[] softMaskBitmap;

            // With no mask, the 255-filled row is read at index 0 on every row, since stride and
            // offset are zero.
            if (pathInitialized == null)
            {
                lastFilter = 0;

                offsetX = 0;
                backdropStride = 0;

                softMaskBitmap = new byte[activeOptions.Width];

                for (var i = 0; i < activeOptions.Width; i++)
                {
                    softMaskBitmap[i] = 255;
                }
            }
            else
            {
                softMaskBitmap = ((PdfGray8RenderingSurface)pathInitialized).Bitmap;
            }


            for (var deviceCenterY = 0; deviceCenterY < versionPosition; deviceCenterY++)
            {
                // The backdrop offset ((row − Y1) × Width + parentFilter) × 2 reads two bytes per
                // backdrop pixel, and the mask index advances by the backdrop width per row.
                this.pathSet.ClearVector(this.activeOptions.Bitmap, ((deviceCenterY + namesInstance - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (pathSet - this.activeOptions.Bounds.X1), cancelID, backdropBitmap, (((deviceCenterY + messageCount - activeOptions.Bounds.Y1) * activeOptions.Width) + parentFilter) * 2, softMaskBitmap, (deviceCenterY * backdropStride) + offsetX);
            }
        }
    }
}
