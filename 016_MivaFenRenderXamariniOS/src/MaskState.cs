/*
 * Tracks a clip mask and a soft mask for rendering and combines them into one effective mask with
 * its bounds. SetClipMask and SetSoftMask change the inputs, then UpdateEffectiveMask rebuilds the
 * combination. The copy constructor copies references, so a copy shares the same surface objects.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class MaskState
	{
		internal BoundingBox EffectiveBounds;

		internal IMaskRenderingSurface EffectiveMask;

		internal IMaskRenderingSurface ClipMask;

		internal BoundingBox ClipBounds;

		internal IMaskRenderingSurface SoftMask;

		internal bool UnionMode;

		internal MaskState()
		{
		}

		internal MaskState(MaskState source)
		{
			EffectiveBounds = source.EffectiveBounds;
			EffectiveMask = source.EffectiveMask;
			ClipMask = source.ClipMask;
			ClipBounds = source.ClipBounds;
			SoftMask = source.SoftMask;
			UnionMode = source.UnionMode;
		}

		internal void SetClipMask(IMaskRenderingSurface mask, BoundingBox bounds, bool union)
		{
			bool update = true;
			// Union happens only when both the previous call and this one are in union mode;
			// otherwise the bounds are intersected.
			if (UnionMode & union)
			{
				UnionClipMask(mask);
			}
			else
			{
				ClipBounds = BoundingBox.Intersect(ClipBounds, bounds);
				// A clip area with no positive width or height drops the clip mask.
				if (ClipBounds.X2 > ClipBounds.X1 && ClipBounds.Y2 > ClipBounds.Y1)
				{
					ClipMask = mask;
				}
				else
				{
					ClipMask = null;
				}
				// An empty clip crops the existing effective mask to ClipBounds in place, so the
				// rebuild is skipped.
				if (ClipMask == null && EffectiveMask != null)
				{
					EffectiveMask = EffectiveMask.Extract(ClipBounds);
					EffectiveBounds = ClipBounds;
					update = false;
				}
			}
			UnionMode = union;
			if (update)
			{
				UpdateEffectiveMask();
			}
		}

		internal void SetSoftMask(IMaskRenderingSurface mask)
		{
			// The rebuild is skipped only when the soft mask was null and stays null.
			bool update = SoftMask != null || mask != null;
			SoftMask = mask;
			if (update)
			{
				UpdateEffectiveMask();
			}
		}

		internal void UnionClipMask(IMaskRenderingSurface mask)
		{
			if (ClipMask != null)
			{
				ClipMask = ClipMask.Union(ClipMask, mask);
				// Bounds come from the union result.
				ClipBounds = (ClipMask as PdfRenderingSurface).Bounds;
			}
		}

		/// <summary>
		/// Priority order: merge clip and soft mask, then clip alone, then soft mask expanded, then
		/// none. Every branch sets EffectiveBounds to ClipBounds.
		/// </summary>
		private void UpdateEffectiveMask()
		{
			if (ClipMask != null)
			{
				if (SoftMask != null)
				{
					BoundingBox overlap = BoundingBox.Intersect(ClipBounds, (SoftMask as PdfRenderingSurface).Bounds);
					// A soft mask that does not overlap the clip is ignored, and the clip is used
					// alone.
					if (overlap.Width > 0 && overlap.Height > 0)
					{
						EffectiveMask = ClipMask.Merge(SoftMask, overlap);
					}
					else
					{
						EffectiveMask = ClipMask;
					}
					EffectiveBounds = ClipBounds;
					return;
				}
			}
			if (ClipMask != null)
			{
				EffectiveMask = ClipMask;
				EffectiveBounds = ClipBounds;
				return;
			}
			if (SoftMask != null)
			{
				EffectiveBounds = ClipBounds;
				EffectiveMask = SoftMask.Expand(EffectiveBounds);
				return;
			}
			EffectiveBounds = ClipBounds;
			EffectiveMask = null;
		}
	}
}
