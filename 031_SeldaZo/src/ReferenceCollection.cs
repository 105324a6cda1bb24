/*
 * Keeps a current rendering surface with its intersection box, a last-page surface, and the merged
 * result of the two with its own box. InitRendering and InitPages update the inputs, then usually
 * call CreateMask, which rebuilds _lastMergedRenderingSurface from them. The copy constructor
 * copies all six fields by plain assignment.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class ReferenceCollection
	{
		internal ReferenceCollection()
		{
		}

		internal ReferenceCollection(ReferenceCollection source)
		{
			_lastRenderIntersection = source._lastRenderIntersection;
			_lastRenderingSurface = source._lastRenderingSurface;
			_lastMergedRenderingSurface = source._lastMergedRenderingSurface;

			_renderingIntersection = source._renderingIntersection;
			_renderingSurface = source._renderingSurface;
			_renderingRequested = source._renderingRequested;
		}

		internal void InitRendering(IMaskRenderingSurface mergedRenderingSurface, BoundingBox intersection, bool renderingRequested)
		{
			bool raise = true;

			// When both the previous and the new call request rendering, the new surface is
			// combined into the current one rather than clipped, and CreateMask still runs.
			if (_renderingRequested && renderingRequested)
			{
				CreateMergedRenderingSurface(mergedRenderingSurface);
			}
			else
			{
				_renderingIntersection = BoundingBox.Intersect(_renderingIntersection, intersection);

				// Extents must be strictly positive: a box with X1 = X2 = 10 counts as empty and
				// clears the current surface.
				if ((_renderingIntersection.X2 > _renderingIntersection.X1) && (_renderingIntersection.Y2 > _renderingIntersection.Y1))
				{
					_renderingSurface = mergedRenderingSurface;
				}
				else
				{
					_renderingSurface = null;
				}

				// With no current surface, the existing merged result is narrowed with Extract and
				// CreateMask is skipped; otherwise CreateMask would replace that result with an
				// expanded last-page surface or null.
				if (_renderingSurface == null && _lastMergedRenderingSurface != null)
				{
					_lastMergedRenderingSurface = _lastMergedRenderingSurface.Extract(_renderingIntersection);
					_lastRenderIntersection = _renderingIntersection;
					raise = false;
				}
			}

			_renderingRequested = renderingRequested;

			if (raise)
			{
				CreateMask();
			}
		}

		internal void InitPages(IMaskRenderingSurface newRenderingSurface)
		{
			// CreateMask is skipped only when both the old and the new last-page surface are null.
			bool changed = _lastRenderingSurface != null || newRenderingSurface != null;
			_lastRenderingSurface = newRenderingSurface;

			if (changed)
			{
				CreateMask();
			}
		}

		internal void CreateMergedRenderingSurface(IMaskRenderingSurface newRenderingSurface)
		{
			// Does nothing when there is no current surface.
			if (_renderingSurface != null)
			{
				_renderingSurface = _renderingSurface.Union(_renderingSurface, newRenderingSurface);
				_renderingIntersection = (_renderingSurface as PdfRenderingSurface).Bounds;
			}
		}

		/// <summary>
		/// Uses Merge only when both surfaces exist and their boxes overlap with positive width and
		/// height; otherwise it uses the current surface as is, the expanded last-page surface, or
		/// null, in that order.
		/// </summary>
		private void CreateMask()
		{
			if (_renderingSurface != null)
			{
				if (_lastRenderingSurface != null)
				{
					BoundingBox lastRenderingSurfaceIntersection = BoundingBox.Intersect(_renderingIntersection, (_lastRenderingSurface as PdfRenderingSurface).Bounds);

					if (lastRenderingSurfaceIntersection.Width > 0 && lastRenderingSurfaceIntersection.Height > 0)
					{
						_lastMergedRenderingSurface = _renderingSurface.Merge(_lastRenderingSurface, lastRenderingSurfaceIntersection);
					}
					else
					{
						_lastMergedRenderingSurface = _renderingSurface;
					}

					_lastRenderIntersection = _renderingIntersection;
				}
				else
				{
					_lastMergedRenderingSurface = _renderingSurface;
					_lastRenderIntersection = _renderingIntersection;
				}
			}
			else if (_lastRenderingSurface != null)
			{
				_lastRenderIntersection = _renderingIntersection;
				_lastMergedRenderingSurface = _lastRenderingSurface.Expand(_lastRenderIntersection);
			}
			else
			{
				_lastRenderIntersection = _renderingIntersection;
				_lastMergedRenderingSurface = null;
			}
		}

		internal BoundingBox _lastRenderIntersection;
		internal IMaskRenderingSurface _lastRenderingSurface;
		internal IMaskRenderingSurface _lastMergedRenderingSurface;

		internal BoundingBox _renderingIntersection;
		internal IMaskRenderingSurface _renderingSurface;
		internal bool _renderingRequested;
	}
}
