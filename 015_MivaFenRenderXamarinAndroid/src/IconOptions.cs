/*
 * Pools up to eight mask rendering surfaces for reuse: JoinImage puts a surface back, and
 * ShowDomain takes out the smallest one large enough for a requested size, removing it so it stays
 * out of the pool until joined again.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class IconOptions
	{
		#region Fields

		private System.Collections.Generic.HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface> maskSurfaces;

		#endregion

		internal IconOptions()
		{
			this.maskSurfaces = new System.Collections.Generic.HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface>();
		}

		/// <summary>
		/// Returns the fitting surface with the smallest area, or null if none fits; e.g. for
		/// 100x50, a 120x60 surface (7200) beats 200x50 (10000).
		/// </summary>
		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface ShowDomain(int minWidth, int minHeight)
		{
			if (this.maskSurfaces.Count == 0)
				return null;

			int minArea = int.MaxValue;
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface result = null;

			foreach (MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface maskRenderingSurface in this.maskSurfaces)
			{
				int width = maskRenderingSurface.MaskBounds.Width;
				int height = maskRenderingSurface.MaskBounds.Height;

				if (width >= minWidth && height >= minHeight)
				{
					if (width * height < minArea)
					{
						result = maskRenderingSurface;
						minArea = width * height;
					}
				}
			}

			if (result != null)
				this.maskSurfaces.Remove(result);

			return result;
		}

		internal void JoinImage(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface maskSurface)
		{
			// Once eight surfaces are pooled, further ones are not kept; a duplicate is ignored by
			// the set.
			if (this.maskSurfaces.Count < 8)
				this.maskSurfaces.Add(maskSurface);
		}
	}
}
