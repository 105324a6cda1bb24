/*
 * Writes spans into a flat PdfByteRenderingSurface at three bytes per destination pixel through
 * pathSet.IncreaseDevice. BuildAspect passes on the runs of a PathSettings, and CheckVector first
 * unpacks packed int pixels into a four-byte-per-pixel scratch buffer. NavigateGroup sends rows
 * from a flat backdrop, read at four bytes per pixel, through an optional flat soft mask.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac 
{
    internal class IconSerializer : ResourceAttribute
    {
        private PdfByteRenderingSurface activeOptions;
        /// <summary>
        /// Scratch capacity 1 &lt;&lt; 14 = 16384 pixels, giving a 65536-byte buffer; longer
        /// CheckVector spans would index past it.
        /// </summary>
        private const int messageCount = 1 << 14;

        private byte[] parentFilter;

        internal IconSerializer(PdfByteRenderingSurface activeOptions)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = new byte[4 * messageCount];
        }

        internal override void BuildAspect(PathSettings activeOptions)
        {
            var activeIndex = activeOptions.ClearMenu;
            var pathCount = activeOptions.AddStub();

            for (var i = 1; i <= pathCount; i++)
            {
                var urlHandling = activeOptions.userDataHeader[i];

                // The byte offset is ((y − Y1) × Width + (x − X1)) × 3; with Width 100, Bounds (0,
                // 0), row 2 and x 5 it is 615.
                this.pathSet.IncreaseDevice(this.activeOptions.Bitmap, (((activeIndex - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (urlHandling.activeOptions - this.activeOptions.Bounds.X1)) * 3, urlHandling.parentFilter, activeOptions.urlEnabled, activeOptions.activePropStore, urlHandling.messageCount);
            }
        }

        internal override void CheckVector(int activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            for (var i = 0; i < messageCount; i++)
            {
                // The top byte lands at position 3 of each group of four, and bits 16–23, 8–15 and
                // 0–7 fill positions 0 to 2.
                this.parentFilter[(4 * i) + 3] = (byte)((cancelID[versionPosition + i] >> 24) & (byte)255);

                this.parentFilter[4 * i] = (byte)((cancelID[versionPosition + i] >> 16) & (byte)255);
                this.parentFilter[(4 * i) + 1] = (byte)((cancelID[versionPosition + i] >> 8) & (byte)255);
                this.parentFilter[(4 * i) + 2] = (byte)(cancelID[versionPosition + i] & (byte)255);
            }

            // The destination is scaled by 3; the scratch pixels were written from index 0.
            this.pathSet.IncreaseDevice(this.activeOptions.Bitmap, (((parentFilter - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (activeOptions - this.activeOptions.Bounds.X1)) * 3, messageCount, this.parentFilter, 0, pathSet, namesInstance);
        }

        /// <summary>
        /// Destination offsets use three bytes per pixel and the backdrop offset ((row − Y1) ×
        /// Width + parentFilter) × 4 uses four, so one pixel count, cancelID, covers different byte
        /// widths on each side.
        /// </summary>
        internal override void NavigateGroup(PdfRenderingSurface activeOptions, int parentFilter, int messageCount, int cancelID, int versionPosition, int pathSet, int namesInstance, IMaskRenderingSurface pathInitialized, int lastFilter)
        {
            var backdropBitmap = ((PdfByteRenderingSurface)activeOptions).Bitmap;

            var offsetX = parentFilter;

            var backdropStride = activeOptions.Width;

            byte[] softMaskBitmap;

            // Without a mask, backdropStride and offsetX are zeroed, so every row's mask index is
            // 0 of one 255-filled row.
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
                // A supplied mask must be a flat PdfGray8RenderingSurface; its index advances by
                // the backdrop's Width per row.
                softMaskBitmap = ((PdfGray8RenderingSurface)pathInitialized).Bitmap;
            }

            for (var deviceCenterY = 0; deviceCenterY < versionPosition; deviceCenterY++)
            {
                this.pathSet.IncreaseDevice(this.activeOptions.Bitmap, (((deviceCenterY + namesInstance - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (pathSet - this.activeOptions.Bounds.X1)) * 3, cancelID, backdropBitmap, (((deviceCenterY + messageCount - activeOptions.Bounds.Y1) * activeOptions.Width) + parentFilter) * 4, softMaskBitmap, (deviceCenterY * backdropStride) + offsetX);
            }
        }
    }
}
