/*
 * Keeps a small pool of mask surfaces for reuse. ExitAssembly puts a surface back into the pool,
 * and CleanVector takes out the smallest pooled surface whose bounds cover a requested size.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class TemplateList
	{
		#region Fields

		private HashSet<IMaskRenderingSurface> parentOptions;

		#endregion

		#region Constructors

		internal TemplateList()
		{
			this.parentOptions = new HashSet<IMaskRenderingSurface>();
		}

		#endregion

		#region Internal

		/// <summary>
		/// Picks the best fit by area among surfaces at least parentOptions wide and valuesPosition
		/// high. Returns null when the pool is empty or nothing is large enough. With 100x50 and
		/// 64x64 pooled, a 60x40 request takes 64x64, since 4096 is less than 5000.
		/// </summary>
		internal IMaskRenderingSurface CleanVector(int parentOptions, int valuesPosition)
		{
			if (this.parentOptions.Count == 0)
			{
				return null;
			}

			var num = Int32.MaxValue;
			IMaskRenderingSurface mask = null;

			foreach (var item in this.parentOptions)
			{
				var w = item.MaskBounds.Width;
				var h = item.MaskBounds.Height;

				if (w >= parentOptions && h >= valuesPosition && w * h < num)
				{
					mask = item;
					num = w * h;
				}
			}

			if (mask != null)
			{
				// The chosen surface leaves the pool, so it cannot be handed out again until it is
				// returned.
				this.parentOptions.Remove(mask);
			}

			return mask;
		}

		internal void ExitAssembly(IMaskRenderingSurface parentOptions)
		{
			// The pool holds at most eight surfaces; any extra is dropped, and adding a surface
			// already in the set has no effect.
			if (this.parentOptions.Count < 8)
			{
				this.parentOptions.Add(parentOptions);
			}
		}

		#endregion
	}
}
