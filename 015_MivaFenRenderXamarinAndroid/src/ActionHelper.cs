/*
 * Copies ready-made byte runs straight into the rows of a gray strip surface, and returns that
 * same surface when a mask surface is requested.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ActionHelper : LineSettings
    {
        private PdfGray8StripRenderingSurface surface;

        internal ActionHelper(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override IMaskRenderingSurface DisableDisk()
        {
            return surface;
        }

        internal override void DisableQueue(PackageSet span)
        {
            int y = span.CheckStore;
            int count = span.NavigateImage();
            // Span entries run from index 1 to count inclusive. Each run is copied raw from
            // span.nextLock with no blending. Its destination row and column are shifted by the
            // surface bounds' Y1 and X1.
            for (int i = 1; i <= count; i++)
            {
                PackageInvoker invoker = span.previousVariable[i];
                Buffer.BlockCopy(span.nextLock, invoker.keywordsInitialized, surface.Bitmap[y - surface.Bounds.Y1], invoker.logCount - surface.Bounds.X1, invoker.activeCaption);
            }
        }
    }
}
