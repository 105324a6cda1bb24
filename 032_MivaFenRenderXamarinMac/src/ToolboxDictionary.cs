/*
 * Writes two-byte pixels, a truncated mean of the three colour bytes followed by alpha, into the
 * rows of a PdfGray8StripRenderingSurface through pathSet.ClearVector. FindPane packs one int the
 * same way, and CheckVector converts a span into a shared scratch buffer first. NavigateGroup
 * reads a row-based backdrop, cast to ContextFactory, at two bytes per pixel through an optional
 * strip mask. Destination columns are passed as x − Bounds.X1 with no byte scaling.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ToolboxDictionary : ResourceAttribute
    {
        private PdfGray8StripRenderingSurface activeOptions;

        /// <summary>
        /// Scratch capacity 65536 pixels, so the buffer is 131072 bytes.
        /// </summary>
        private const int messageCount = 1 << 16;
        private byte[] parentFilter;

        internal ToolboxDictionary(PdfGray8StripRenderingSurface activeOptions)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = new byte[2 * messageCount];
        }

        /// <summary>
        /// Alpha goes in bits 8–15 and the channel mean in bits 0–7; 0x80102030 gives (16 + 32 +
        /// 48) / 3 = 32, that is 0x8020.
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

            // userDataHeader is read 1-based, up to and including AddStub's count.
            for (var i = 1; i <= pathCount; i++)
            {
                var urlHandling = activeOptions.userDataHeader[i];

                this.pathSet.ClearVector(this.activeOptions.Bitmap[activeIndex - this.activeOptions.Bounds.Y1], urlHandling.activeOptions - this.activeOptions.Bounds.X1, urlHandling.parentFilter, activeOptions.urlEnabled, activeOptions.activePropStore, urlHandling.messageCount);
            }
        }

        internal override void CheckVector(int activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;

            // A span longer than 65536 pixels would index past the scratch buffer. Shorter spans
            // leave the rest as the previous call wrote it, and only messageCount pixels are
            // passed on.
            for (var i = 0; i < messageCount; i++)
            {
                alpha = (byte)((cancelID[versionPosition + i] >> 24) & (byte)255);
                red = (byte)((cancelID[versionPosition + i] >> 16) & (byte)255);
                green = (byte)((cancelID[versionPosition + i] >> 8) & (byte)255);
                blue = (byte)(cancelID[versionPosition + i] & (byte)255);

                this.parentFilter[2 * i] = (byte)((red + green + blue) / 3);
                this.parentFilter[(2 * i) + 1] = alpha;
            }

            var destination = this.activeOptions.Bitmap;
            // The converted pixels start at the beginning of the scratch buffer, so the source
            // offset is zero.
            this.pathSet.ClearVector(destination[parentFilter - this.activeOptions.Bounds.Y1], activeOptions - this.activeOptions.Bounds.X1, messageCount, this.parentFilter, 0, pathSet, namesInstance);
        }

        /// <summary>
        /// The backdrop must be a ContextFactory with a row array Bitmap; its row index is
        /// deviceCenterY + messageCount − Bounds.Y1 and its byte offset parentFilter × 2.
        /// </summary>
        internal override void NavigateGroup(PdfRenderingSurface activeOptions, int parentFilter, int messageCount, int cancelID, int versionPosition, int pathSet, int namesInstance, IMaskRenderingSurface pathInitialized, int lastFilter)
        {
            var backdropBitmap = ((ContextFactory)activeOptions).Bitmap;
            
            var offsetX = parentFilter;
            var elementStride = 0;

            byte[][] softMaskBitmap;

            // With no mask, elementStride 0 and offsetX 0 make every row read position 0 of one
            // 255-filled row.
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
                // With a mask, mask row deviceCenterY pairs with block row deviceCenterY and the
                // mask column is parentFilter.
                elementStride = 1;
                softMaskBitmap = ((PdfGray8StripRenderingSurface)pathInitialized).Bitmap;
            }

            // Destination rows come from this surface's own Bitmap, indexed relative to its
            // Bounds.
            var maskBitmap = this.activeOptions.Bitmap;

            for (var deviceCenterY = 0; deviceCenterY < versionPosition; deviceCenterY++)
            {
                this.pathSet.ClearVector(maskBitmap[deviceCenterY + namesInstance - this.activeOptions.Bounds.Y1], pathSet - this.activeOptions.Bounds.X1, cancelID, backdropBitmap[deviceCenterY + messageCount - activeOptions.Bounds.Y1], parentFilter * 2, softMaskBitmap[deviceCenterY * elementStride], offsetX);
            }
        }
    }
}
