/*
 * Fills a gray byte strip surface straight from scanline spans, copying each span's bytes into its
 * row with no blending. HideDockingPane returns that same surface as a mask.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class StubLayout : TreeNodeDictionary
    {
        #region Fields
         
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;

        #endregion
         
        #region Constructors
         
        internal StubLayout(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        #endregion
         
        #region Methods
         
        internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface HideDockingPane()
        {
            return surface;
        }

        internal override void ConnectStub(AspectStack scanline)
        {
            int y = scanline.ProcessXmlFile;
            int count = scanline.ToggleDisk();

            int index = 1;

            DomainType span;

            while (index <= count)
            {
                span = scanline.activeValues[index];

                // BlockCopy copies managerLength bytes from rootSyncObject at currentMessage into
                // the row at currentWindow - Bounds.X1. A range past the end of either array
                // throws ArgumentException.
                System.Buffer.BlockCopy(scanline.rootSyncObject, span.currentMessage, surface.Bitmap[y - surface.Bounds.Y1], span.currentWindow - surface.Bounds.X1, span.managerLength);

                index++;
            }
        }

        #endregion
    }
}
