using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Flat grey surface used as a mask target. Coverage bytes are stored unchanged.
    /// </summary>
    internal class FunctionTable : ResourceFactory
    {
        private PdfGray8RenderingSurface parentVersion;

        internal FunctionTable(PdfGray8RenderingSurface activeManager)
        {
            this.parentVersion = activeManager;
        }

        internal override IMaskRenderingSurface ExtractContext()
        {
            return this.parentVersion;
        }

        internal override void BuildPage(ConfigLayout activeManager)
        {
            int cy = activeManager.ListReference;
            int QPage = activeManager.SearchIcon();
            for (int i = 1; i <= QPage; i++)
            {
                DriveStack currentDriveStack = activeManager.childManager[i];
                // The destination offset is row * width + column, both relative to the bounds
                // origin. The count is the span length.
                System.Buffer.BlockCopy(activeManager.optionsLength, currentDriveStack.nextFilter, this.parentVersion.Bitmap, (cy - this.parentVersion.Bounds.Y1) * this.parentVersion.filterHandle + (currentDriveStack.activeManager - this.parentVersion.Bounds.X1), currentDriveStack.dataPosition);
            }
        }
    }
}
