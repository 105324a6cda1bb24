using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	// Keeps mask rendering surfaces for reuse.
	internal class PathContext
	{
		private HashSet<IMaskRenderingSurface> surfaces;

		// Initialize an empty set of mask rendering surfaces.
		internal PathContext()
		{
			this.surfaces = new HashSet<IMaskRenderingSurface>();
		}

		// Returns and removes the smallest kept mask rendering surface that has at least the given size.
		internal IMaskRenderingSurface CloseMemory(int minWidth, int minHeight)
		{
			// When several surfaces have the same smallest area, the first one the set enumerates
			// wins.
			if (this.surfaces.Count == 0)
			{
				return null;
			}
			int num = 2147483647;
			IMaskRenderingSurface maskRenderingSurface = null;
			foreach (IMaskRenderingSurface current in this.surfaces)
			{
				int width = current.MaskBounds.Width;
				int height = current.MaskBounds.Height;
				if (width >= minWidth && height >= minHeight && width * height < num)
				{
					maskRenderingSurface = current;
					num = width * height;
				}
			}
			// Removing the surface hands it to the caller, so the same surface is never given out
			// twice while it is in use.
			if (maskRenderingSurface != null)
			{
				this.surfaces.Remove(maskRenderingSurface);
			}
			return maskRenderingSurface;
		}

		// Keeps a mask rendering surface for reuse, at most 8 of them.
		internal void RegisterAssistant(IMaskRenderingSurface surface)
		{
			// Once 8 surfaces are kept, further ones are dropped. Because this is a set, adding a
			// surface that is already kept does nothing.
			if (this.surfaces.Count < 8)
			{
				this.surfaces.Add(surface);
			}
		}
	}

}
