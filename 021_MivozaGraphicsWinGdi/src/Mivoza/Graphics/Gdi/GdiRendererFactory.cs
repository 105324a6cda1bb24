using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Gdi
{
	/// <summary>
	/// Implementa un factory para <see cref="T:MivaFen.Rendering.Core.IGraphicRenderer" />
	/// </summary>
	public class GdiRendererFactory : IGraphicRendererFactory
    {
		/// <summary>
		/// Crea un <see cref="T:MivaFen.Rendering.Core.IGraphicRenderer" />
		/// </summary>
		/// <returns>Objeto <see cref="T:MivaFen.Rendering.Core.IGraphicRenderer" /></returns>
		public IGraphicRenderer CreateRenderer()
        {
            // Each call returns a new renderer, so callers never share renderer state.
            return new GdiRenderer();
        }
    }
}
