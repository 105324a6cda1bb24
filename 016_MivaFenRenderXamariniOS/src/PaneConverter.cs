/*
 * Base painter whose virtual methods do nothing, return no mask or return the given value
 * unchanged; subclasses such as MethodHelper override the painting calls and use syncObjectSet to
 * blend rows.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PaneConverter
	{
		internal FileScope syncObjectSet;

		internal virtual void BuildPage(EditorLayout layout)
		{
		}

		internal virtual void SplitBookmark(int x, int y, int count, int[] source, int sourceIndex, byte[] coverage, int coverageIndex)
		{
		}

		internal virtual void ReplaceFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskX)
		{
		}

		internal virtual IMaskRenderingSurface UpdateOptions()
		{
			return null;
		}

		internal virtual int BatchBuildTreeNode(int value)
		{
			return value;
		}
	}
}
