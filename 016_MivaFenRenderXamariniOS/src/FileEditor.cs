/*
 * Copies queued spans of 8-bit gray data into a gray surface held as one flat byte array, row
 * after row, and returns that surface as a mask from EnableForm.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class FileEditor : IconQueue
    {
        private PdfGray8RenderingSurface _surface;

        internal FileEditor(PdfGray8RenderingSurface surface)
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

            // The byte offset of each span is the row times Width plus the column. With Bounds at
            // (5, 10), Width 200, curY 12 and sessionCount 20, it is 2*200 + 15 = 415. Entries 1
            // through length are read.
            for (; batch <= length; batch++)
            {
                info = renderingColorConverter.nextPropStore[batch];

                System.Buffer.BlockCopy(renderingColorConverter.wrapper,
                    info.filterInitialized,
                    _surface.Bitmap,
                    (curY - _surface.Bounds.Y1) * _surface.Width + (info.sessionCount - _surface.Bounds.X1),
                    info.activePath);
            }
        }
    }
}
