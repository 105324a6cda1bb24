/*
 * Supplies renderers through IGraphicRendererFactory, constructing a new SkiaRenderer on every
 * CreateRenderer call.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Skia
{
	public class SkiaRendererFactory:IGraphicRendererFactory
	{
		public IGraphicRenderer CreateRenderer()
		{
			return new SkiaRenderer();
		}

		public SkiaRendererFactory()
		{
		}
	}
}
