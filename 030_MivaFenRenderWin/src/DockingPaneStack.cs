/*
 * Specializes the palette sampler to an image's own palette, reading each pixel's palette index
 * from the first strip of its PdfImageStream.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    class DockingPaneStack : AspectType
    {
        internal DockingPaneStack(PdfVisualImage userDataCollection, WindowEditor urlDisposed, byte valuesAvailable) 
            : base(userDataCollection, urlDisposed, userDataCollection.Palette, valuesAvailable)
        {
            this.currentCategory = 1;
        }

        internal override int ShowDockingPane(int userDataCollection, int urlDisposed)
        {
            // The lookup is row-major: width 100, x 5 and row 2 read byte 205. If the stream is
            // not a PdfImageStream, the as-cast yields null and the access throws.
            return (this.outputPosition.ImageStream as PdfImageStream).Strips[0][urlDisposed * this.outputPosition.Width + userDataCollection];
        }
    }
}
