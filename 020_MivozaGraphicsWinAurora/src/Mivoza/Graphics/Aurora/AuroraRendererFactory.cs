/*
 * Supplies renderers through the IGraphicRendererFactory interface; each CreateRenderer call
 * returns a new AuroraRenderer, so callers never share one.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Aurora
{
    public class AuroraRendererFactory : IGraphicRendererFactory
    {
        public AuroraRendererFactory()
        {
        }

        public IGraphicRenderer CreateRenderer()
        {
            return new AuroraRenderer();
        }
    }
}
