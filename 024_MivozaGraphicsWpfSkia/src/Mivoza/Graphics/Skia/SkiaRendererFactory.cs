using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Skia
{
	/// <summary>
	/// Skia renderer factory.
	/// </summary>
	public class SkiaRendererFactory : IGraphicRendererFactory
	{
		/// <summary>
		/// Creates new instance of Skia renderer.
		/// </summary>
		public IGraphicRenderer CreateRenderer()
		{
			// Each call returns a new renderer; none is shared or cached.
			return new SkiaRenderer();
		}
	}
}
