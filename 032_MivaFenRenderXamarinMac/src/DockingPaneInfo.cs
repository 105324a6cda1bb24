/*
 * Writes spans of pixels into a PdfByteRenderingSurface whose Bitmap is one flat byte array, at
 * four bytes per pixel through pathSet.OrderNetwork. Each position becomes the byte offset ((y −
 * Y1) × Width + (x − X1)) × 4. BuildAspect passes on the runs of a PathSettings, and CheckVector
 * unpacks packed int pixels into a shared scratch buffer first. NavigateGroup passes rows of a
 * flat backdrop through an optional flat soft mask.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{

    internal class DockingPaneInfo : ResourceAttribute
    {

        private PdfByteRenderingSurface activeOptions;
        /// <summary>
        /// Scratch capacity 1 &lt;&lt; 15 = 32768 pixels; a CheckVector span must fit within it.
        /// </summary>
        private const int messageCount = 1 << 15;
        private byte[] parentFilter;

        internal DockingPaneInfo(PdfByteRenderingSurface activeOptions)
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

                // Worked offset: Bounds (10, 20), Width 100, row 25, x 13 gives ((5 × 100) + 3) ×
                // 4 = 2012.
                this.pathSet.OrderNetwork(this.activeOptions.Bitmap, (((activeIndex - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (urlHandling.activeOptions - this.activeOptions.Bounds.X1)) * 4, urlHandling.parentFilter, activeOptions.urlEnabled, activeOptions.activePropStore, urlHandling.messageCount);
            }
        }

        internal override void CheckVector(int activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            for (var i = 0; i < messageCount; i++)
            {
                // Bits 16–23, 8–15 and 0–7 fill the first three bytes of each group and the top
                // byte goes fourth.
                this.parentFilter[(4 * i) + 3] = (byte)((cancelID[versionPosition + i] >> 24) & (byte)255);
                this.parentFilter[(4 * i)] = (byte)((cancelID[versionPosition + i] >> 16) & (byte)255);
                this.parentFilter[(4 * i) + 1] = (byte)((cancelID[versionPosition + i] >> 8) & (byte)255);
                this.parentFilter[(4 * i) + 2] = (byte)(cancelID[versionPosition + i] & (byte)255);
            }

            this.pathSet.OrderNetwork(this.activeOptions.Bitmap, (((parentFilter - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (activeOptions - this.activeOptions.Bounds.X1)) * 4, messageCount, this.parentFilter, versionPosition * 4, pathSet, namesInstance);
        }

        /// <summary>
        /// Block row deviceCenterY reads the backdrop at row messageCount + deviceCenterY, column
        /// parentFilter, four bytes per pixel, and writes this surface at row namesInstance +
        /// deviceCenterY, column pathSet; cancelID pixels per row, versionPosition rows.
        /// </summary>
        internal override void NavigateGroup(PdfRenderingSurface activeOptions, int parentFilter, int messageCount, int cancelID, int versionPosition, int pathSet, int namesInstance, IMaskRenderingSurface pathInitialized, int lastFilter)
        {
            var backdropBitmap = ((PdfByteRenderingSurface)activeOptions).Bitmap;

            var offsetX = parentFilter;
            var backdropStride = activeOptions.Width;

            byte[] softMaskBitmap;

            // Without a mask, one 255-filled row of backdrop width is built, and backdropStride
            // and offsetX are zeroed so every row's mask index is 0.
            if (pathInitialized == null)
            {
                lastFilter = 0;

                offsetX = 0;
                backdropStride = 0;

                softMaskBitmap = new byte[activeOptions.Width];

                for (var i = 0; i < softMaskBitmap.Length; i++)
                {
                    softMaskBitmap[i] = 255;
                }
            }
            else
            {
                // With a mask, index deviceCenterY × Width + parentFilter walks the flat gray mask
                // one backdrop width per row; Width 100, parentFilter 7 and deviceCenterY 2 give
                // 207.
                softMaskBitmap = ((PdfGray8RenderingSurface)pathInitialized).Bitmap;
            }


            for (var deviceCenterY = 0; deviceCenterY < versionPosition; deviceCenterY++)
            {
                this.pathSet.OrderNetwork(this.activeOptions.Bitmap, (((deviceCenterY + namesInstance - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (pathSet - this.activeOptions.Bounds.X1)) * 4, cancelID, backdropBitmap, (((deviceCenterY + messageCount - activeOptions.Bounds.Y1) * activeOptions.Width) + parentFilter) * 4, softMaskBitmap, (deviceCenterY * backdropStride) + offsetX);
            }
        }
    }
}
