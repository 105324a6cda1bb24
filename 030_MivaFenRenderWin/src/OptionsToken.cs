using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Strip grey surface used as a mask target. Coverage bytes are stored unchanged.
    /// </summary>
    internal class OptionsToken : ResourceFactory
    {
        private PdfGray8StripRenderingSurface parentVersion;

        internal OptionsToken(PdfGray8StripRenderingSurface activeManager)
        {
            this.parentVersion = activeManager;
        }

        /// <summary>
        /// Hands the wrapped surface out as the mask for later image draws.
        /// </summary>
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
                // Copies span length bytes from the coverage array at the span's offset into the
                // row, at the column relative to the bounds origin.
                System.Buffer.BlockCopy(activeManager.optionsLength, currentDriveStack.nextFilter, this.parentVersion.Bitmap[cy - this.parentVersion.Bounds.Y1], currentDriveStack.activeManager - this.parentVersion.Bounds.X1, currentDriveStack.dataPosition);
            }
        }
    }
}
