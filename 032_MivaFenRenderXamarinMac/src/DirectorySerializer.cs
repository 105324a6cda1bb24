/*
 * Writes spans of pixels into a PdfStripRenderingSurface<byte>, whose Bitmap is an array of byte
 * rows, at three bytes per destination pixel through pathSet.IncreaseDevice. BuildAspect passes on
 * each run held by a PathSettings. CheckVector first unpacks packed int pixels into a reusable
 * scratch buffer and then passes them on. NavigateGroup pushes a block of rows from a backdrop
 * surface through an optional soft mask. Every destination position is made relative to the
 * surface's Bounds before indexing.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac 
{

    internal class DirectorySerializer : ResourceAttribute
    {
        /// <summary>
        /// The surface being written; its Bounds give the origin subtracted from every incoming
        /// coordinate.
        /// </summary>
        private PdfStripRenderingSurface<byte> activeOptions;
        /// <summary>
        /// Scratch capacity in pixels, 1 &lt;&lt; 16 = 65536; a CheckVector span longer than this
        /// would index past the buffer.
        /// </summary>
        private const int messageCount = 1 << 16;
        /// <summary>
        /// Four bytes per pixel, allocated once and overwritten by each CheckVector call, so two
        /// calls on one instance must not run at the same time.
        /// </summary>
        private byte[] parentFilter;

        internal DirectorySerializer(PdfStripRenderingSurface<byte> activeOptions)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = new byte[4 * messageCount];
        }

        internal override void BuildAspect(PathSettings activeOptions)
        {
            var activeIndex = activeOptions.ClearMenu;
            var pathCount = activeOptions.AddStub();

            // userDataHeader is read 1-based, from 1 up to and including the count AddStub
            // returns; a count of 0 writes nothing.
            for (var i = 1; i <= pathCount; i++)
            {
                var urlHandling = activeOptions.userDataHeader[i];

                // Each entry gives a start x, a length and an offset into activePropStore; the row
                // is ClearMenu − Bounds.Y1 and the byte offset is (x − Bounds.X1) × 3, so x = 12
                // with X1 = 10 gives 6.
                this.pathSet.IncreaseDevice(this.activeOptions.Bitmap[activeIndex - this.activeOptions.Bounds.Y1], (urlHandling.activeOptions - this.activeOptions.Bounds.X1) * 3, urlHandling.parentFilter, activeOptions.urlEnabled, activeOptions.activePropStore, urlHandling.messageCount);
            }
        }

        internal override void CheckVector(int activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            for (var i = 0; i < messageCount; i++)
            {
                // Each int is split into four bytes: bits 16–23, 8–15 and 0–7 fill the first three
                // and the top byte goes last, so 0x80FF4020 becomes FF 40 20 80.
                this.parentFilter[(4 * i) + 3] = (byte)((cancelID[versionPosition + i] >> 24) & (byte)255);

                this.parentFilter[4 * i] = (byte)((cancelID[versionPosition + i] >> 16) & (byte)255);
                this.parentFilter[(4 * i) + 1] = (byte)((cancelID[versionPosition + i] >> 8) & (byte)255);
                this.parentFilter[(4 * i) + 2] = (byte)(cancelID[versionPosition + i] & (byte)255);
            }

            // The destination is scaled by 3 and the scratch source starts at 0, following the two
            // layouts.
            this.pathSet.IncreaseDevice(this.activeOptions.Bitmap[parentFilter - this.activeOptions.Bounds.Y1], (activeOptions - this.activeOptions.Bounds.X1) * 3, messageCount, this.parentFilter, 0, pathSet, namesInstance);
        }

        /// <summary>
        /// Copies versionPosition rows of cancelID pixels from the backdrop at column parentFilter,
        /// row messageCount, to this surface at column pathSet, row namesInstance. The backdrop
        /// must be a PdfStripRenderingSurface&lt;byte&gt; or the cast throws InvalidCastException.
        /// </summary>
        internal override void NavigateGroup(PdfRenderingSurface activeOptions, int parentFilter, int messageCount, int cancelID, int versionPosition, int pathSet, int namesInstance, IMaskRenderingSurface pathInitialized, int lastFilter)
        {
            var backdropBitmap = ((PdfStripRenderingSurface<byte>)activeOptions).Bitmap;

            var offsetX = parentFilter;
            int elementStride = 0;

            byte[][] softMaskBitmap;

            // With no mask, one row of 255 bytes as wide as the backdrop serves every row:
            // elementStride 0 picks row 0 each time and offsetX 0 reads it from its start.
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
                // With a mask, mask row deviceCenterY pairs with block row deviceCenterY and
                // offsetX keeps the column parentFilter; the mask must be a
                // PdfGray8StripRenderingSurface.
                elementStride = 1;
                softMaskBitmap = ((PdfGray8StripRenderingSurface)pathInitialized).Bitmap;
            }

            for (var deviceCenterY = 0; deviceCenterY < versionPosition; deviceCenterY++)
            {
                // The destination offset counts three bytes per pixel, while the backdrop offset
                // parentFilter × 4 reads four bytes per backdrop pixel and uses the column as
                // given.
                this.pathSet.IncreaseDevice(this.activeOptions.Bitmap[deviceCenterY + namesInstance - this.activeOptions.Bounds.Y1], (pathSet - this.activeOptions.Bounds.X1) * 3, cancelID, backdropBitmap[deviceCenterY + messageCount - activeOptions.Bounds.Y1], parentFilter * 4, softMaskBitmap[deviceCenterY * elementStride], offsetX);
            }
        }
    }
}
