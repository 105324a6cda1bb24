/*
 * Holds a pool of up to eight surfaces. CopyFunction removes and returns the smallest one that can
 * hold a requested size, and ReplacePartition puts surfaces back into the pool.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class SolutionManager
	{
		private HashSet<IMaskRenderingSurface> _surfaces;

		internal SolutionManager()
		{
			_surfaces = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface CopyFunction(int width, int height)
		{
			if (_surfaces.Count == 0)
			{
				return null;
			}

			int areaCandidate = int.MaxValue;

			IMaskRenderingSurface candidate = null;
			int candidateWidth;
			int candidateHeight;

			foreach (IMaskRenderingSurface maskRenderingSurface in _surfaces)
			{
				candidateWidth = maskRenderingSurface.MaskBounds.Width;
				candidateHeight = maskRenderingSurface.MaskBounds.Height;

				// For a request of 100x50, a 120x60 surface (area 7200) wins over a 200x50 surface
				// (area 10000). Because the test is strict, a tie keeps whichever surface the set
				// yields first.
				if (candidateWidth >= width && candidateHeight >= height && (candidateWidth * candidateHeight) < areaCandidate)
				{
					candidate = maskRenderingSurface;
					areaCandidate = candidateWidth * candidateHeight;
				}
			}

			if (candidate != null)
			{
				_surfaces.Remove(candidate);
			}

			return candidate;
		}

		internal void ReplacePartition(IMaskRenderingSurface maskRenderingSurface)
		{
			// Once eight surfaces are held, any further surface is dropped, and adding one already
			// in the set changes nothing.
			if (_surfaces.Count < 8)
			{
				_surfaces.Add(maskRenderingSurface);
			}
		}
	}
}
