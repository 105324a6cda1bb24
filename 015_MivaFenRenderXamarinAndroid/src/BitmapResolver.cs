/*
 * Exposes an RGB byte surface's bitmap as a readable stream. The constructor fixes the length at
 * width times height times three, and Read copies bytes straight from the current position.
 */
using System;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class BitmapResolver : TemplateDictionary
    {
        internal BitmapResolver(PdfRgbByteRenderingSurface surface)
            : base(surface)
        {
            // A 4 by 2 surface gives a length of 4 * 2 * 3 = 24 bytes.
            firstWindow = surface.currentSession * surface.uriEnabled * 3;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (firstWindow == 0 || currentSession == firstWindow)
                return 0;
            int retCount = (int)Math.Min(firstWindow - currentSession, count);
            PdfRgbByteRenderingSurface surface = idCollection as PdfRgbByteRenderingSurface;
            Array.Copy(surface.Bitmap, (int)currentSession, buffer, offset, retCount);
            currentSession += retCount;
            return retCount;
        }
    }
}
