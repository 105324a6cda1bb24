/*
 * Tracks the clip mask and soft mask in use during rendering, and derives from them one effective
 * mask and its bounds. SetClipMask and SetSoftMask each change one input, then rebuild the
 * effective mask through UpdateEffectiveMask, except when a clip leaves no clip mask. The copy
 * constructor shares the mask surfaces by reference.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class MaskState
	{
		internal MivaFen.Rendering.Core.BoundingBox effectiveBounds;
		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface effectiveMask;
		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface clipMask;
		internal MivaFen.Rendering.Core.BoundingBox clipBounds;
		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface softMask;
		internal bool appendClip;
		internal MaskState()
		{
		}

		internal MaskState(MaskState other)
		{
			this.effectiveBounds = other.effectiveBounds;
			this.effectiveMask = other.effectiveMask;
			clipMask = other.clipMask;
			clipBounds = other.clipBounds;
			this.softMask = other.softMask;
			appendClip = other.appendClip;
		}

		internal void SetClipMask(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, MivaFen.Rendering.Core.BoundingBox bounds, bool append)
		{
			var update = true;
			// Only when both the previous and the new clip are flagged append is the mask unioned.
			// Otherwise the new bounds are intersected with the current clip bounds.
			if (appendClip & append)
			{
				UnionClipMask(mask);
			}
			else
			{
				clipBounds = MivaFen.Rendering.Core.BoundingBox.Intersect(clipBounds, bounds);
				// An empty or inverted intersection drops the clip mask. For example, X1=10 and
				// X2=5 gives null.
				if (clipBounds.X2 > clipBounds.X1 && clipBounds.Y2 > clipBounds.Y1)
				{
					this.clipMask = mask;
				}
				else
				{
					this.clipMask = null;
				}
				// With no clip mask left, the existing effective mask is cut to the new bounds
				// rather than rebuilt, so the rebuild is skipped.
				if (this.clipMask == null && this.effectiveMask != null)
				{
					this.effectiveMask = this.effectiveMask.Extract(clipBounds);
					this.effectiveBounds = clipBounds;
					update = false;
				}
			}
			appendClip = append;
			if (update)
				UpdateEffectiveMask();
		}

		internal void SetSoftMask(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask)
		{
			// The effective mask is rebuilt only if a soft mask existed or is being set.
			var update = softMask != null || mask != null;
			softMask = mask;
			if (update)
				UpdateEffectiveMask();
		}

		internal void UnionClipMask(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask)
		{
			if (clipMask != null)
			{
				clipMask = clipMask.Union(clipMask, mask);
				// The union result must be a PdfRenderingSurface, or the cast throws.
				clipBounds = ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)clipMask).Bounds;
			}
		}

		/// <summary>
		/// The order of precedence is: clip merged with soft mask, then clip alone, then soft mask
		/// expanded to the clip bounds, then no mask.
		/// </summary>
		void UpdateEffectiveMask()
		{
			if (clipMask != null)
			{
				if (softMask != null)
				{
					var intersection = MivaFen.Rendering.Core.BoundingBox.Intersect(clipBounds, ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)softMask).Bounds);
					// When the soft mask does not overlap the clip, it is ignored and the clip
					// mask applies alone.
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
			}
			if (clipMask != null)
			{
				effectiveMask = clipMask;
				effectiveBounds = clipBounds;
				return;
			}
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
