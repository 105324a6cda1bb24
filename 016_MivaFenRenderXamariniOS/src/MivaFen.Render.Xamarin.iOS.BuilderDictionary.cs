/*
 * Base pixel writer whose virtual hooks do nothing, return a null mask, or return the color
 * unchanged; subclasses override them to push spans, color runs and surface copies through the
 * shared managerCollection.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class BuilderDictionary
	{
		internal DomainConverter managerCollection;

		internal virtual void DeleteDisk(CommandScope scanline)
		{
		}

		internal virtual void NavigateComponent(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
		}

		internal virtual void PrintWindow(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
		{
		}

		internal virtual IMaskRenderingSurface UpdateConfig()
		{
			return null;
		}

		internal virtual int CheckMenuItem(int color)
		{
			return color;
		}
	}
}
