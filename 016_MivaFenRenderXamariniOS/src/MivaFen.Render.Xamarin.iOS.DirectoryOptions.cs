/*
 * Binds a mask surface to a rectangle and forwards pixel-index and mask-line lookups to it with
 * that rectangle's left, top and width.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DirectoryOptions
	{
		private int left;
		private int top;
		private int width;
		private int height;
		internal IMaskRenderingSurface idHeader;

		/// <summary>
		/// Leaves idHeader null, so IncreaseFile and DeleteDisk need NavigateComponent first.
		/// </summary>
		internal DirectoryOptions()
		{
			left = 0;
			top = 0;
			width = 0;
			height = 0;
			idHeader = null;
		}

		internal DirectoryOptions(IMaskRenderingSurface mask, int left, int top, int width, int height)
		{
			NavigateComponent(mask, left, top, width, height);
		}

		internal int IncreaseFile(int x, int y)
		{
			return idHeader.GetIndexForPixel(x, y, left, top, width);
		}

		internal byte[] DeleteDisk(int line)
		{
			return idHeader.GetMaskLine(line, top);
		}

		/// <summary>
		/// Replaces mask and rectangle; later lookups use the new values.
		/// </summary>
		internal void NavigateComponent(IMaskRenderingSurface mask, int left, int top, int width, int height)
		{
			idHeader = mask;
			this.left = left;
			this.top = top;
			this.width = width;
			this.height = height;
		}
	}
}
