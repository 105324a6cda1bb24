/*
 * Pools up to eight mask rendering surfaces for reuse: JoinToolbox adds one while there is room,
 * and CloseCondition removes and returns the smallest-area pooled surface at least as large as
 * requested.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class ConditionLayout
	{
		#region Fields

		private HashSet<IMaskRenderingSurface> maskSurfaces;

		#endregion Fields

		#region Constructors

		internal ConditionLayout()
		{
			maskSurfaces = new HashSet<IMaskRenderingSurface>();
		}

		#endregion Constructors

		#region Methods

		internal IMaskRenderingSurface CloseCondition(int minWidth, int minHeight)
		{
			if (this.maskSurfaces.Count == 0)
			{
				return null;
			}

			int minAreaLength = Int32.MaxValue;
			IMaskRenderingSurface bestContext = null;

			int width;
			int height;

			foreach (IMaskRenderingSurface context in this.maskSurfaces)
			{
				width = context.MaskBounds.Width;
				height = context.MaskBounds.Height;

				// With 10x10 and 20x20 pooled, an 8x8 request takes the 10x10, since area 100
				// beats 400; the result is null if none fits.
				if (width >= minWidth && height >= minHeight)
				{
					if (width * height < minAreaLength)
					{
						bestContext = context;
						minAreaLength = width * height;
					}
				}
			}

			if (bestContext != null)
			{
				this.maskSurfaces.Remove(bestContext);
			}

			return bestContext;
		}

		internal void JoinToolbox(IMaskRenderingSurface surface)
		{
			// Surfaces offered once eight are held are simply not kept.
			if (this.maskSurfaces.Count < 8)
			{
				this.maskSurfaces.Add(surface);
			}
		}

		#endregion Methods
	}
}
