/*
 * Renders into a PdfGray8RenderingSurface used as a mask. HideDockingPane exposes that surface,
 * and ConnectStub copies each span's coverage bytes straight into it, replacing existing values
 * rather than blending.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class VectorOptions : TreeNodeDictionary
    {
        PdfGray8RenderingSurface surface;

        internal VectorOptions(PdfGray8RenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override IMaskRenderingSurface HideDockingPane()
        {
            return surface;
        }

        /// <summary>
        /// One byte per pixel, so the pixel offset is also the byte offset; spans are 1-based.
        /// </summary>
        internal override void ConnectStub(AspectStack scanline)
        {
            int y = scanline.ProcessXmlFile;
            int spanCount = scanline.ToggleDisk();
            for (int index = 1; index <= spanCount; index++)
            {
                DomainType span = scanline.activeValues[index];
                Buffer.BlockCopy(scanline.rootSyncObject, span.currentMessage, surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width) + (span.currentWindow - surface.Bounds.X1), span.managerLength);
            }
        }
    }
}
