/*
 * Writes coverage straight into a gray mask surface stored as one flat byte array, and CopyAction
 * returns that surface as the mask. PublishFile copies each queued span's coverage into the
 * scanline unchanged.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class TreeNodeList : LineList
    {
        private PdfGray8RenderingSurface surface;

        internal TreeNodeList(PdfGray8RenderingSurface surface)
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
                // The destination index is the row times the width plus the column, e.g. width
                // 200, bounds at 0, y 4 and x 10 give 810; it has no multiplier, since each
                // element is one byte.
                Buffer.BlockCopy(queue.rootCategory, span.pathAvailable, surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.keywordsToken - surface.Bounds.X1), span.idInitialized);
            }
        }
    }
}
