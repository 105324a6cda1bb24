using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Gdi
{
    /// <summary>
    /// Represents GDI renderer factory.
    /// </summary>
    public class GdiRendererFactory : IGraphicRendererFactory
    {
        /// <summary>
        /// Creates renderer.
        /// </summary>
        public IGraphicRenderer CreateRenderer()
        {
            return new GdiRenderer();
        }
    }
}
