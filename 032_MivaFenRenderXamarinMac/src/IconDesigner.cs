/*
 * Writes spans into a PdfStripRenderingSurface<int>, one int per pixel in row arrays, through
 * pathSet.OrderNetwork. Source and destination both hold packed ints, so CheckVector passes its
 * input array and offset through with no scratch buffer. Offsets are plain pixel columns relative
 * to Bounds.X1.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{

    internal class IconDesigner : ResourceAttribute
    {
        private PdfStripRenderingSurface<int> cancelID;

        internal IconDesigner(PdfStripRenderingSurface<int> activeOptions)
        {
            this.cancelID = activeOptions;
        }

        internal override void BuildAspect(PathSettings activeOptions)
        {
            var activeIndex = activeOptions.ClearMenu;
            var pathCount = activeOptions.AddStub();

            for (var i = 1; i <= pathCount; i++)
            {
                var urlHandling = activeOptions.userDataHeader[i];

                // The column offset is x − Bounds.X1 with no byte scaling, since each row element
                // is a whole pixel.
                this.pathSet.OrderNetwork(this.cancelID.Bitmap[activeIndex - this.cancelID.Bounds.Y1], urlHandling.activeOptions - this.cancelID.Bounds.X1, urlHandling.parentFilter, activeOptions.urlEnabled, activeOptions.activePropStore, urlHandling.messageCount);
            }
        }

        internal override void CheckVector(int activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            this.pathSet.OrderNetwork(this.cancelID.Bitmap[parentFilter - this.cancelID.Bounds.Y1], activeOptions - this.cancelID.Bounds.X1, messageCount, cancelID, versionPosition, pathSet, namesInstance);
        }

        /// <summary>
        /// Copies versionPosition rows of cancelID pixels from the int strip backdrop at column
        /// parentFilter, row messageCount, to this surface at column pathSet, row namesInstance.
        /// The backdrop column is unscaled because both sides hold ints.
        /// </summary>
        internal override void NavigateGroup(PdfRenderingSurface activeOptions, int parentFilter, int messageCount, int cancelID, int versionPosition, int pathSet, int namesInstance, IMaskRenderingSurface pathInitialized, int lastFilter)
        {
            var backdropBitmap = ((PdfStripRenderingSurface<int>)activeOptions).Bitmap;

            var offsetX = parentFilter;
            int elementStride = 0;

            byte[][] softMaskBitmap;

            // With no mask, one 255 row is reused for all rows through elementStride 0 and offsetX
            // 0. A supplied mask must be a PdfGray8StripRenderingSurface and is read row by row
            // from its row 0.
            if (pathInitialized == null)
            {
                lastFilter = 0;
                offsetX = 0;

                softMaskBitmap = new byte[1][];
                softMaskBitmap[0] = new byte[activeOptions.Width];

                for (var i = 0; i < softMaskBitmap[0].Length; i++)
                {
                    softMaskBitmap[0][i] = 255;
                }
            }
            else
            {
                elementStride = 1;
                softMaskBitmap = ((PdfGray8StripRenderingSurface)pathInitialized).Bitmap;
            }

            for (var deviceCenterY = 0; deviceCenterY < versionPosition; deviceCenterY++)
            {
                this.pathSet.OrderNetwork(this.cancelID.Bitmap[deviceCenterY + namesInstance - this.cancelID.Bounds.Y1], pathSet - this.cancelID.Bounds.X1, cancelID, backdropBitmap[deviceCenterY + messageCount - activeOptions.Bounds.Y1], parentFilter, softMaskBitmap[deviceCenterY * elementStride], offsetX);
            }
        }
    }
}
