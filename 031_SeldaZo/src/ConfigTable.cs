/*
 * Base class for the span renderers. Every virtual method does nothing, InsertPartition gives no
 * mask and DeployTextFile returns the color unchanged unless a subclass overrides them. Subclasses
 * do their blending through rootValues.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class ConfigTable
	{
		internal TemplateInvoker rootValues;

		internal virtual void FindStub(NodeTree scanline)
		{
		}

		internal virtual void PublishConnection(int x, int y, int count, int[] colors, int colorsOffset, byte[] covers, int coversOffset)
		{
		}

		internal virtual void LoadEditor(PdfRenderingSurface layer, int layerX, int layerY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
		}

		internal virtual IMaskRenderingSurface InsertPartition()
		{
			return null;
		}

		internal virtual int DeployTextFile(int color)
		{
			return color;
		}
	}
}
