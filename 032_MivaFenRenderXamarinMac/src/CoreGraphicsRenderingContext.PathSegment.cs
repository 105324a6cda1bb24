/*
 * Base class for the span writers. Each virtual method does nothing, CloseAspect returns the color
 * unchanged and ClonePartition returns null, so a subclass overrides only what its surface
 * supports. reasonLength is the shared object that subclasses pass pixel data to.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class TextFileConverter
	{
		internal CommandAttribute reasonLength;

		internal virtual void ConnectStub(XmlFileList scanline)
		{
		}

		internal virtual void DeleteDatabase(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
		}

		internal virtual void FreeAssistant(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
		}

		internal virtual MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface ClonePartition()
		{
			return null;
		}

		internal virtual int CloseAspect(int color)
		{
			return color;
		}
	}
}
