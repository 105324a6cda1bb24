/*
 * Stores pixels as two bytes each, the mean of the three colour bytes followed by alpha, in a flat
 * PdfByteRenderingSurface. FindPane converts one packed int to that pair as a single int.
 * CheckVector converts a span into a scratch buffer before handing it to pathSet.UpdateSelection.
 * BuildAspect and NavigateGroup pass runs or backdrop rows to the same call with byte offsets
 * scaled by 2.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PartitionDesigner : ResourceAttribute
    {
        private PdfByteRenderingSurface activeOptions;
        /// <summary>
        /// Scratch capacity 16384 pixels, two bytes each.
        /// </summary>
        private const int messageCount = 1 << 14;
        private byte[] parentFilter;


        internal PartitionDesigner(PdfByteRenderingSurface activeOptions)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = new byte[2 * messageCount];
        }

        /// <summary>
        /// Returns alpha in bits 8–15 and the truncated mean of the other three bytes in bits 0–7;
        /// for 0x80FF4020, (255 + 64 + 32) / 3 = 117 and the result is 0x8075.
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

                this.pathSet.UpdateSelection(this.activeOptions.Bitmap, (((activeIndex - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (urlHandling.activeOptions - this.activeOptions.Bounds.X1)) * 2, urlHandling.parentFilter, activeOptions.urlEnabled, activeOptions.activePropStore, urlHandling.messageCount);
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

                // Integer division truncates, so 10, 10 and 11 average to 10; the sum is at most
                // 765, so the quotient always fits in a byte.
                this.parentFilter[2 * i] = (byte)((red + green + blue) / 3);
                this.parentFilter[(2 * i) + 1] = alpha;
            }

            // The scratch buffer is read from its start, where the span was written.
            this.pathSet.UpdateSelection(this.activeOptions.Bitmap, (((parentFilter - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (activeOptions - this.activeOptions.Bounds.X1)) * 2, messageCount, this.parentFilter, 0, pathSet, namesInstance);
        }

        /// <summary>
        /// The backdrop offset subtracts the backdrop's Bounds.X1 from parentFilter and scales by
        /// 2, while the mask index uses parentFilter as given. Rows start at messageCount on the
        /// backdrop and at namesInstance on this surface.
        /// </summary>
        internal override void NavigateGroup(PdfRenderingSurface activeOptions, int parentFilter, int messageCount, int cancelID, int versionPosition, int pathSet, int namesInstance, IMaskRenderingSurface pathInitialized, int lastFilter)
        {
            var backdropBitmap = ((PdfByteRenderingSurface)activeOptions).Bitmap;

            var offsetX = parentFilter;

            var backdropStride = activeOptions.Width;

            byte[] softMaskBitmap;

            // With no mask, one 255-filled row of backdrop width is read for every row, because
            // backdropStride and offsetX are zeroed.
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
                softMaskBitmap = ((PdfGray8RenderingSurface)pathInitialized).Bitmap;
            }


            for (var deviceCenterY = 0; deviceCenterY < versionPosition; deviceCenterY++)
            {
                // Worked destination offset: Bounds (0, 0), Width 50, namesInstance 4,
                // deviceCenterY 1 and pathSet 3 give ((5 × 50) + 3) × 2 = 506.
                this.pathSet.UpdateSelection(this.activeOptions.Bitmap, (((deviceCenterY + namesInstance - this.activeOptions.Bounds.Y1) * this.activeOptions.Width) + (pathSet - this.activeOptions.Bounds.X1)) * 2, cancelID, backdropBitmap, (((deviceCenterY + messageCount - activeOptions.Bounds.Y1) * activeOptions.Width) + (parentFilter - activeOptions.Bounds.X1)) * 2, softMaskBitmap, (deviceCenterY * backdropStride) + offsetX);
            }
        }
    }
}
