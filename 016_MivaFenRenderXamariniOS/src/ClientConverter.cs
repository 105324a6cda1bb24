/*
 * Copies queued spans of 8-bit gray data straight into a strip surface that keeps one byte array
 * per row, and hands that same surface back as a mask from EnableForm.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ClientConverter : IconQueue
    {
        private PdfGray8StripRenderingSurface _surface;

        internal ClientConverter(PdfGray8StripRenderingSurface surface)
        {
            _surface = surface;
        }

        internal override IMaskRenderingSurface EnableForm()
        {
            return _surface;
        }

        internal override void BatchBuildAction(Dialog renderingColorConverter)
        {
            int curY = renderingColorConverter.ResolveReference;
            int length = renderingColorConverter.DetachQueue();
            int batch = 1;
            DomainConverter info;

            var bitmaps = _surface.Bitmap;
            // Entries run from nextPropStore[1] to nextPropStore[length] inclusive, so a length of
            // 0 writes nothing. Buffer.BlockCopy counts in bytes, and the destination row is a
            // byte array, so the column offset is also a byte offset.
            for (; batch <= length; batch++)
            {
                info = renderingColorConverter.nextPropStore[batch];

                Buffer.BlockCopy(renderingColorConverter.wrapper,
                    info.filterInitialized,
                    bitmaps[curY - _surface.Bounds.Y1],
                    info.sessionCount - _surface.Bounds.X1,
                    info.activePath);
            }
        }
    }
}
