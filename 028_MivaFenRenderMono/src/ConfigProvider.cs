/*
 * Base class of overridable hooks with do-nothing defaults. The span, pixel-run and partition
 * methods ignore their arguments, ToggleToolbar supplies no mask, and AllocateTextFile returns its
 * value unchanged, so subclasses override only what they need.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Mono
{
	class ConfigProvider
	{
		internal SolutionService parentOutput;

		public ConfigProvider()
		{
		}

		internal virtual void HideIcon(NodeSet spans)
		{
		}

		internal virtual void HideCommand(int x, int y, int count, int[] values, int valueOffset, byte[] coverage, int coverageOffset)
		{
		}

		internal virtual void ClosePartition(PdfRenderingSurface surface, int x, int y, int width, int height, int offsetX, int offsetY, IMaskRenderingSurface mask, int maskOffset)
		{
		}

		internal virtual IMaskRenderingSurface ToggleToolbar()
		{
			return null;
		}

		internal virtual int AllocateTextFile(int value)
		{
			return value;
		}
	}
}
