using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Aurora
{
    /// <summary>
    /// SeldaZo engine factory.
    /// It creates SeldaZo engine instance.
    /// </summary>
	public class AuroraRendererFactory : IGraphicRendererFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuroraRendererFactory"/> class.
        /// </summary>
        public AuroraRendererFactory()
        {
        }

        /// <summary>
        /// Creates the renderer.
        /// </summary>
        public IGraphicRenderer CreateRenderer()
        {
            return new AuroraRenderer();
        }
    }
}
