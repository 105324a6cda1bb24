/*
 * Factory that returns a new CoreGraphicsRenderer on every CreateRenderer call.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.CoreGraphics
{
	public class CoreGraphicsRendererFactory : IGraphicRendererFactory
	{
		public CoreGraphicsRendererFactory()
		{
		}

		public IGraphicRenderer CreateRenderer()
		{
			return new CoreGraphicsRenderer();
		}
	}
}
