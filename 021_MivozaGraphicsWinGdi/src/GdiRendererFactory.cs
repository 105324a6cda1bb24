/*
 * Supplies GDI drawing: each CreateRenderer call returns a new GdiRenderer.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
    internal class GdiRendererFactory : IGraphicRendererFactory
    {
        public IGraphicRenderer CreateRenderer()
        {
            return new Mivoza.Graphics.Gdi.GdiRenderer();
        }
    }
}
