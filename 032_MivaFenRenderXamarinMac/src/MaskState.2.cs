/*
 * Tracks the clip mask and soft mask of one render state and derives from them the effective mask
 * and its bounds. SetClip and SetSoftMask change one input and then usually call UpdateMask, which
 * rebuilds mask and maskBounds from the current clip and soft mask. UpdateMask sets maskBounds to
 * clipBounds in every branch. The copy constructor assigns each field, so the copy shares the same
 * surface objects rather than duplicating them.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	class MaskState
	{
		internal BoundingBox maskBounds;
		internal IMaskRenderingSurface mask;
		internal IMaskRenderingSurface clipMask;
		internal BoundingBox clipBounds;
		internal IMaskRenderingSurface softMask;
		internal bool unionClip;
		internal MaskState()
		{
		}
		internal MaskState(MaskState other)
		{
			maskBounds = other.maskBounds;
			mask = other.mask;
			clipMask = other.clipMask;
			clipBounds = other.clipBounds;
			softMask = other.softMask;
			unionClip = other.unionClip;
		}
		internal void SetClip(IMaskRenderingSurface newClipMask, BoundingBox bounds, bool union)
		{
			bool update = true;
			// A new clip is merged only when both the current and the new clip are unions. In
			// union mode the bounds intersection is skipped, and if no clip mask exists yet
			// nothing changes before the rebuild.
			if (unionClip & union)
			{
				UnionClip(newClipMask);
			}
			else
			{
				clipBounds = BoundingBox.Intersect(clipBounds, bounds);
				// An empty or inverted intersection drops the clip mask.
				if (clipBounds.X2 > clipBounds.X1 && clipBounds.Y2 > clipBounds.Y1)
				{
					clipMask = newClipMask;
				}
				else
				{
					clipMask = null;
				}
				// With no clip mask but an existing mask, the mask is cropped to the new bounds in
				// place of a full rebuild.
				if (clipMask == null && mask != null)
				{
					mask = mask.Extract(clipBounds);
					maskBounds = clipBounds;
					update = false;
				}
			}
			unionClip = union;
			if (update)
			{
				UpdateMask();
			}
		}
		internal void SetSoftMask(IMaskRenderingSurface newSoftMask)
		{
			// When the old and new soft masks are both null nothing changes, so the rebuild is
			// skipped.
			bool update = softMask != null || newSoftMask != null;
			softMask = newSoftMask;
			if (update)
			{
				UpdateMask();
			}
		}
		internal void UnionClip(IMaskRenderingSurface newClipMask)
		{
			if (clipMask != null)
			{
				clipMask = clipMask.Union(clipMask, newClipMask);
				clipBounds = (clipMask as PdfRenderingSurface).Bounds;
			}
		}
		private void UpdateMask()
		{
			if (clipMask != null)
			{
				if (softMask != null)
				{
					BoundingBox overlap = BoundingBox.Intersect(clipBounds, (softMask as PdfRenderingSurface).Bounds);
					if (overlap.Width > 0 && overlap.Height > 0)
					{
						mask = clipMask.Merge(softMask, overlap);
					}
					else
					{
						mask = clipMask;
					}
					maskBounds = clipBounds;
				}
				else
				{
					mask = clipMask;
					maskBounds = clipBounds;
				}
			}
			else if (softMask != null)
			{
				maskBounds = clipBounds;
				mask = softMask.Expand(maskBounds);
			}
			else
			{
				maskBounds = clipBounds;
				mask = null;
			}
		}
	}
}
