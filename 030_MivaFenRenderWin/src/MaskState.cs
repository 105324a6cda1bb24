/*
 * Tracks the current clip mask, soft mask and the combined mask used for drawing, each with its
 * bounds. ApplyClip narrows or unions the clip and SetSoftMask replaces the soft mask. Both then
 * rebuild the combined mask through UpdateEffectiveMask, except when a clip leaves no drawable
 * area. The copy constructor copies references, so a copy shares its mask surfaces with the
 * source.
 */
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class MaskState
	{
		internal BoundingBox effectiveBounds;


		internal IMaskRenderingSurface effectiveMask;


		internal IMaskRenderingSurface clipMask;


		internal BoundingBox clipBounds;


		internal IMaskRenderingSurface softMask;


		internal bool unionClip;


		internal MaskState()
		{
		}


		internal MaskState(MaskState source)
		{
			effectiveBounds = source.effectiveBounds;
			effectiveMask = source.effectiveMask;
			clipMask = source.clipMask;
			clipBounds = source.clipBounds;
			softMask = source.softMask;
			unionClip = source.unionClip;
		}


		internal void ApplyClip(IMaskRenderingSurface mask, BoundingBox bounds, bool union)
		{
			bool updateEffective = true;
			// A union happens only when both the previous clip and this one ask for it. Otherwise
			// the new bounds are intersected with the current clip bounds.
			if (unionClip & union)
			{
				UnionClip(mask);
			}
			else
			{
				clipBounds = BoundingBox.Intersect(clipBounds, bounds);
				if (clipBounds.X2 > clipBounds.X1 && clipBounds.Y2 > clipBounds.Y1)
				{
					clipMask = mask;
				}
				else
				{
					clipMask = null;
				}
				// When the clip becomes empty, the existing combined mask is cropped to the clip
				// bounds and kept, instead of being rebuilt.
				if (clipMask == null && effectiveMask != null)
				{
					effectiveMask = effectiveMask.Extract(clipBounds);
					effectiveBounds = clipBounds;
					updateEffective = false;
				}
			}
			unionClip = union;
			if (updateEffective)
			{
				UpdateEffectiveMask();
			}
		}


		internal void SetSoftMask(IMaskRenderingSurface mask)
		{
			// A rebuild is skipped only when the old and new soft masks are both null.
			bool changed = softMask != null || mask != null;
			softMask = mask;
			if (changed)
			{
				UpdateEffectiveMask();
			}
		}


		internal void UnionClip(IMaskRenderingSurface mask)
		{
			// Without a clip mask there is nothing to union with, so the state stays unchanged.
			if (clipMask != null)
			{
				clipMask = clipMask.Union(clipMask, mask);
				clipBounds = ((PdfRenderingSurface)clipMask).Bounds;
			}
		}


		private void UpdateEffectiveMask()
		{
			if (clipMask != null && softMask != null)
			{
				BoundingBox intersection = BoundingBox.Intersect(clipBounds, ((PdfRenderingSurface)softMask).Bounds);
				// If the clip and soft mask bounds do not overlap, the soft mask is ignored and
				// the clip alone is used.
				if (intersection.Width > 0 && intersection.Height > 0)
				{
					effectiveMask = clipMask.Merge(softMask, intersection);
				}
				else
				{
					effectiveMask = clipMask;
				}
				effectiveBounds = clipBounds;
				return;
			}
			if (clipMask != null)
			{
				effectiveMask = clipMask;
				effectiveBounds = clipBounds;
				return;
			}
			// With only a soft mask, it is expanded to the clip bounds.
			if (softMask != null)
			{
				effectiveBounds = clipBounds;
				effectiveMask = softMask.Expand(effectiveBounds);
				return;
			}
			effectiveBounds = clipBounds;
			effectiveMask = null;
		}
	}
}
