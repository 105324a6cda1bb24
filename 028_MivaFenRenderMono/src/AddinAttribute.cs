/*
 * Writes coverage spans straight into a Gray8 surface by copying bytes instead of blending through
 * pathMap, and returns that surface as the mask from AttachPage.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class AddinAttribute : DialogDictionary
    {
        private PdfGray8RenderingSurface targetSurface;

        internal AddinAttribute(PdfGray8RenderingSurface targetSurface)
        {
            this.targetSurface = targetSurface;
        }

        internal override IMaskRenderingSurface AttachPage()
        {
            return this.targetSurface;
        }

        internal override void ViewImage(TemplateScope e)
        {
            int y0 = e.HideStub;
            int n = e.UncheckImage();
            ContextInvoker p;

            for (int i = 1; i <= n; i++)
            {
                p = e.syncObjectSet[i];
                // The destination offset is row times Width plus column, both measured from the
                // surface's Bounds origin; spans are read from slots 1 through n.
                Buffer.BlockCopy(e.keywordsPosition, p.categoryHeader, this.targetSurface.Bitmap, (y0 - this.targetSurface.Bounds.Y1) * this.targetSurface.Width + (p.parentUserData - this.targetSurface.Bounds.X1), p.urlEnabled);
            }
        }
    }
}
