/*
 * Keeps a pool of up to eight mask rendering surfaces for reuse. ViewProject adds a surface unless
 * eight are already held. AddConnection removes and returns the smallest-area surface at least as
 * large as requested, or null when none fits.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class TemplateScope
	{
		#region Ctor

		internal TemplateScope()
		{
			surfaces = new HashSet<IMaskRenderingSurface>();
		}

		#endregion

		#region Methods

		#region Public methods

		internal IMaskRenderingSurface AddConnection(int width, int height)
		{
			if (surfaces.Count == 0)
				return null;

			int bestArea = int.MaxValue;
			IMaskRenderingSurface result = null;

			foreach (IMaskRenderingSurface surface in surfaces)
			{
				int surfaceWidth = surface.MaskBounds.Width;
				int surfaceHeight = surface.MaskBounds.Height;

				// Only a strictly smaller area replaces the current choice, so on a tie the first
				// surface met is kept.
				if ((surfaceWidth >= width) && (surfaceHeight >= height) && ((surfaceWidth*surfaceHeight) < bestArea))
				{
					result = surface;
					bestArea = surfaceWidth*surfaceHeight;
				}
			}

			if (result != null)
				surfaces.Remove(result);

			return result;
		}

		internal void ViewProject(IMaskRenderingSurface surface)
		{
			if (surfaces.Count < 8)
				surfaces.Add(surface);
		}

		#endregion

		#endregion

		#region Fields

		readonly HashSet<IMaskRenderingSurface> surfaces;

		#endregion
	}
}
