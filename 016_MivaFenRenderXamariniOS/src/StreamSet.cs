/*
 * Places a mask surface at a left/top offset so EditorLayout.PrintControl can fetch clip coverage:
 * DeleteAddin maps a pixel to an index within its line, and BuildPage returns the line array.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class StreamSet
	{
		private int left;

		private int top;

		private int width;

		private int height;

		internal IMaskRenderingSurface containerSet;

		/// <summary>
		/// The default instance holds no mask until SplitBookmark is called.
		/// </summary>
		internal StreamSet()
		{
			left = 0;
			top = 0;
			width = 0;
			height = 0;
			containerSet = null;
		}

		internal StreamSet(IMaskRenderingSurface mask, int x, int y, int maskWidth, int maskHeight)
		{
			SplitBookmark(mask, x, y, maskWidth, maskHeight);
		}

		internal int DeleteAddin(int x, int y)
		{
			return containerSet.GetIndexForPixel(x, y, left, top, width);
		}

		internal byte[] BuildPage(int line)
		{
			return containerSet.GetMaskLine(line, top);
		}

		internal void SplitBookmark(IMaskRenderingSurface mask, int x, int y, int maskWidth, int maskHeight)
		{
			containerSet = mask;
			left = x;
			top = y;
			width = maskWidth;
			height = maskHeight;
		}
	}
}
