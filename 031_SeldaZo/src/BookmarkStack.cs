/*
 * Fills a gray mask surface with one byte per pixel from per-row coverage spans, and returns that
 * surface as the IMaskRenderingSurface from PrintDisk.
 */
using System;
using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Implements mode-specific methods for compositing a run with ColorType.Gray8 color.
    /// </summary>
    class BookmarkStack : OutlineResolver
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface lockMap;

        internal BookmarkStack(MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface logPosition)
        {
            lockMap = logPosition;
        }

        internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface PrintDisk()
        {
            return lockMap;
        }

        internal override void ProcessAssistant(ReferenceProvider logPosition)
        {
            int row = logPosition.UncheckGroup;
            // Spans 1 through the count are copied as raw bytes with Buffer.BlockCopy at one byte
            // per pixel, so the target offset is not scaled. span.pathHeader is the start in
            // nextReason and span.managerInitialized is the length.
            for (int count = logPosition.CleanContext(), j = 1; j <= count; j++)
            {
                ResourceDesigner span = logPosition.nextHandler[j];
                Buffer.BlockCopy(logPosition.nextReason, span.pathHeader,
                                 lockMap.Bitmap,
                                 (row - lockMap.Bounds.Y1) * lockMap.Width +
                                 span.logPosition - lockMap.Bounds.X1, span.managerInitialized);
            }
        }
    }
}
