/*
 * Base for the span and pixel writers. Every virtual is a no-op, ReplacePage returns null and
 * GenerateDisk returns the color unchanged, so subclasses override only what their surface needs.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class SolutionInfo
	{
		internal VectorDesigner propStoreCache;

		internal virtual void CleanEditor(ToolbarType row)
		{
		}

		internal virtual void EditEditor(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
		}

		internal virtual void AddFunction(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskY)
		{
		}

		internal virtual IMaskRenderingSurface ReplacePage()
		{
			return null;
		}

		internal virtual int GenerateDisk(int color)
		{
			return color;
		}
	}
}
