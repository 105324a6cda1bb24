/*
 * Base painter whose virtual methods do nothing, return null for the mask surface, and return
 * colours unchanged. The subclasses override the methods they support and share currentGenerator
 * for the actual blending.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	class SymbolCollection
	{
		internal DomainTable currentGenerator;

		public SymbolCollection()
		{
		}

		internal virtual void PrintResource(StreamHelper graphicsItem)
		{
		}

        internal virtual void AllocateContext(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
		}

        internal virtual void LoadView(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskStart)
		{
		}

        internal virtual IMaskRenderingSurface JoinNode()
		{
			return null;
		}

        internal virtual int FormatResource(int color)
        {
            return color;
        }
    }
}
