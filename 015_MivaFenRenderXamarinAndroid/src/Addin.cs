namespace MivaFen.Render.Xamarin.Android
{
	using System.Collections.Generic;
	using MivaFen.Rendering.RenderingSurfaces;

	/// <summary>
	/// We store up to 8 objects for future reuse per every pool of mask rendering surfaces.
	/// </summary>
	internal class Addin
	{
		#region "Constructors"

		/// <summary>
		/// Initializes new instance of the mask rendering surface pool.
		/// </summary>
		internal Addin()
		{
			// A hash set keeps each surface at most once, so adding the same surface twice does
			// not make it count twice toward the limit of eight.
			this.surfaces = new HashSet<IMaskRenderingSurface>();
		}

		#endregion

		#region "Methods"

		/// <summary>
		/// Tries to reuse a surface. We use the smallest surface that is still large enough.
		/// If many of small surfaces are used we won't loss memory and cpu time to resize the surface.
		/// </summary>
		/// <param name="width">The requested surface width.</param>
		/// <param name="height">The requested surface height.</param>
		/// <returns>The surface taken from the pool, or null if none is large enough.</returns>
		internal IMaskRenderingSurface ListMemory(int width, int height)
		{
			if (this.surfaces.Count == 0)
			{
				return null;
			}

			int smallestArea = int.MaxValue;
			IMaskRenderingSurface bestSurface = null;

			int surfaceWidth, surfaceHeight;

			foreach (IMaskRenderingSurface surface in this.surfaces)
			{
				surfaceWidth = surface.MaskBounds.Width;
				surfaceHeight = surface.MaskBounds.Height;

				// Both sides must fit; among those that fit, the smallest area wins. A 100x50
				// request picks a 120x60 surface (area 7200) over a 200x200 one (area 40000).
				if (surfaceWidth >= width && surfaceHeight >= height && surfaceWidth * surfaceHeight < smallestArea)
				{
					bestSurface = surface;
					smallestArea = surfaceWidth * surfaceHeight;
				}
			}

			// With no surface large enough, the pool stays unchanged and null is returned.
			if (bestSurface != null)
			{
				this.surfaces.Remove(bestSurface); // remove a surface and let it be used; IMPORTANT: rendering surface becomes reinitialized during rendering.
			}

			return bestSurface;
		}

		/// <summary>
		/// Checks surface and stores it in the pool for futher reuse.
		/// </summary>
		/// <param name="renderingSurface">The surface to store.</param>
		internal void CheckAddin(IMaskRenderingSurface renderingSurface)
		{
			// When the pool already holds eight surfaces, the returned surface is not stored and
			// the pool keeps no reference to it.
			if (this.surfaces.Count < 8) // we store at most eight objects in the pool.
			{
				bool success = this.surfaces.Add(renderingSurface);
			}
		}

		#endregion

		#region "Fields"

		private HashSet<IMaskRenderingSurface> surfaces;

		#endregion
	}
}
