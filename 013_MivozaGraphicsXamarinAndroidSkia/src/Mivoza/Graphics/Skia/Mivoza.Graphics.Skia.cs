/*
 * Implements IGraphicRendererFactory, handing out a fresh SkiaRenderer on every CreateRenderer
 * call.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Skia
{
	public class SkiaRendererFactory : IGraphicRendererFactory
	{
		public SkiaRendererFactory()
		{
		}

		public IGraphicRenderer CreateRenderer()
		{
			return new SkiaRenderer();
		}
	}
}
