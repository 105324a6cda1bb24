/*
 * Copies scanline runs straight into a gray8 strip surface with Buffer.BlockCopy, with no colour
 * conversion. DisableToolbox exposes that same surface as a mask surface.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal class PathList : XmlFileQueue
    {
        #region Private fields

        private PdfGray8StripRenderingSurface surface;

        #endregion

        #region Internal constructors

        internal PathList(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        #endregion

        #region Internal methods

        internal override IMaskRenderingSurface DisableToolbox()
        {
            // Returns the drawing target itself, so whatever the runs write here is what a caller
            // reads as the mask.
            return this.surface;
        }

        internal override void RebuildResource(DialogTree scanline)
        {
            int y = scanline.DisconnectGroup;
            int runCount = scanline.BatchBuildComponent();
            // Runs are read from 1 through runCount inclusive.
            int i = 1;
            for (System.Array bitmap = scanline.propStore; i <= runCount; i++)
            {
                PageEditor run = scanline.timerInstance[i];
                // BlockCopy counts in bytes: currentHandler bytes from propStore at
                // containerInstance go into the row at nameMap − X1.
                System.Buffer.BlockCopy(bitmap, run.containerInstance, this.surface.Bitmap[y - this.surface.Bounds.Y1], run.nameMap - this.surface.Bounds.X1, run.currentHandler);
            }
        }
        #endregion
    }
}
