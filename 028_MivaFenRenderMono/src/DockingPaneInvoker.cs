/*
 * Base for the pixel writers: every virtual member is a no-op or a pass-through, so a subclass
 * overrides only what its surface supports, and pathCache is the helper that subclasses call to
 * blend pixels.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class DockingPaneInvoker
	{
		internal TreeNodeHelper pathCache;

		internal virtual void EnableXmlFile(AspectResolver scanline)
		{
		}

		internal virtual void IncreaseLine(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
		}

		internal virtual void UncheckQueue(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
		{
		}

		internal virtual IMaskRenderingSurface JoinStub()
		{
			return null;
		}

		internal virtual int ResolveSymbol(int color)
		{
			return color;
		}
	}
}
