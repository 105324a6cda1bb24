/*
 * Writes coverage straight into a gray mask surface held as one byte array per row, and CopyAction
 * hands that surface back as the mask. PublishFile copies each queued span's coverage bytes into
 * the scanline's row unchanged, with no blending.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class IconStack : LineList
    {
        private PdfGray8StripRenderingSurface surface;

        internal IconStack(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override IMaskRenderingSurface CopyAction()
            => surface;

        internal override void PublishFile(ResourceQueue queue)
        {
            int y = queue.InsertActivity;
            int count = queue.CopyDevice();
            for (int i = 1; i <= count; i++)
            {
                var span = queue.messageEnabled[i];
                // BlockCopy counts bytes, and all these arrays are byte arrays, so
                // span.idInitialized is also the pixel count.
                Buffer.BlockCopy(queue.rootCategory, span.pathAvailable, surface.Bitmap[y - surface.Bounds.Y1], span.keywordsToken - surface.Bounds.X1, span.idInitialized);
            }
        }
    }
}
