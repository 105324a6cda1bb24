/*
 * Keeps a pool of at most eight mask surfaces for reuse. OpenDisk takes out and returns the
 * smallest-area pooled surface that is at least minWidth by minHeight. SplitDirectory puts a
 * surface back.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ConfigList
	{
		private HashSet<IMaskRenderingSurface> surfaces;

		internal ConfigList()
		{
			surfaces = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface OpenDisk(int minWidth, int minHeight)
		{
			if (this.surfaces.Count == 0)
			{
				return null;
			}
			int num = int.MaxValue;
			IMaskRenderingSurface result = null;
			foreach (IMaskRenderingSurface item in this.surfaces)
			{
				int width = item.MaskBounds.Width;
				int height = item.MaskBounds.Height;
				// This keeps the smallest area that fits. For a 100x50 request, 120x60 (7200)
				// beats 200x100 (20000).
				if (width >= minWidth && height >= minHeight && width * height < num)
				{
					result = item;
					num = width * height;
				}
			}
			if (result != null)
			{
				this.surfaces.Remove(result);
			}
			return result;
		}

		internal void SplitDirectory(IMaskRenderingSurface surface)
		{
			if (this.surfaces.Count < 8)
			{
				this.surfaces.Add(surface);
			}
		}
	}
}
