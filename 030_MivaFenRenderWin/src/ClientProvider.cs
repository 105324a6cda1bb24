/*
 * Keeps a small pool of reusable mask surfaces. SaveDialog adds a surface while the pool holds
 * fewer than eight. RebuildWindow removes and returns the smallest-area surface whose mask bounds
 * cover the requested width and height, or null when none fits.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class ClientProvider
	{
		HashSet<IMaskRenderingSurface> firstName;

		internal ClientProvider()
		{
			this.firstName = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface RebuildWindow(int firstName, int querySet)
		{
			if (this.firstName.Count == 0)
			{
				return null;
			}

			int minArea = int.MaxValue;
			IMaskRenderingSurface suitableSurface = null;
			int width, height;

			foreach (IMaskRenderingSurface surface in this.firstName)
			{
				width = surface.MaskBounds.Width;
				height = surface.MaskBounds.Height;

				// The strict < keeps the first smallest surface met in set enumeration order when
				// areas tie.
				if (width >= firstName && height >= querySet && width * height < minArea)
				{
					suitableSurface = surface;
					minArea = width * height;
				}
			}

			if (suitableSurface != null)
			{
				bool removed = this.firstName.Remove(suitableSurface);
			}

			return suitableSurface;
		}

		internal void SaveDialog(IMaskRenderingSurface firstName)
		{
			if (this.firstName.Count < 8)
			{
				this.firstName.Add(firstName);
			}
		}
	}
}
