using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	/// <summary>
	/// Native drawing context pool.
	/// </summary>
	internal class NativeDrawingContextPool
	{
		/// <summary>
		/// Contents.
		/// </summary>
		private HashSet<IMaskRenderingSurface> contents;

		/// <summary>
		/// Constructor.
		/// </summary>
		internal NativeDrawingContextPool()
		{
			contents = new HashSet<IMaskRenderingSurface>();
		}

		/// <summary>
		/// Gets drawing context matching size requirement.
		/// </summary>
		/// <param name="minWidth"></param>
		/// <param name="minHeight"></param>
		/// <returns></returns>
		internal IMaskRenderingSurface GetDrawingContext(int minWidth, int minHeight)
		{
			// Returns null when empty or when no pooled surface is big enough; callers must create
			// a surface then.
			if (contents.Count == 0)
			{
				return null;
			}

			int mask = int.MaxValue;
			IMaskRenderingSurface renderingSurface = null;
			int width;
			int height;

			foreach (IMaskRenderingSurface r in contents)
			{
				width = r.MaskBounds.Width;
				height = r.MaskBounds.Height;

				// Picks the smallest area that fits both sizes, e.g. with 100x100 and 50x60
				// pooled, a 40x40 request takes 50x60.
				if (width >= minWidth && height >= minHeight && (width * height) < mask)
				{
					renderingSurface = r;
					mask = width * height;
				}
			}

			if (renderingSurface != null)
			{
				// A returned surface leaves the pool, so it is never handed out twice until added
				// back.
				contents.Remove(renderingSurface);
			}

			return renderingSurface;
		}

		/// <summary>
		/// Adds drawing context.
		/// </summary>
		/// <param name="drawingContext"></param>
		internal void AddDrawingContext(IMaskRenderingSurface drawingContext)
		{
			// At most 8 surfaces are kept; extra ones are not stored. Being a set, adding one
			// already pooled is a no-op.
			if (contents.Count < 8)
			{
				contents.Add(drawingContext);
			}
		}
	}
}
