/*
 * Tracks the clip mask and soft mask and keeps a combined mask and its bounds in step with them.
 * SetClip and SetSoftMask each change one input and then rebuild the combined mask through
 * UpdateMask. SetClip instead crops the existing mask directly when no clip surface remains.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
	internal class ClipMaskState 
	{
		internal BoundingBox maskBounds;

		internal IMaskRenderingSurface mask;

		internal IMaskRenderingSurface clipMask;

		internal BoundingBox clipBounds;

		internal IMaskRenderingSurface softMask;

		internal bool accumulateClip;

		internal ClipMaskState()
		{
		}

		internal ClipMaskState(ClipMaskState other)
		{
			this.maskBounds = other.maskBounds;
			mask = other.mask;
			clipMask = other.clipMask;
			clipBounds = other.clipBounds;
			softMask = other.softMask;
			accumulateClip = other.accumulateClip;
		}

		internal void SetClip(IMaskRenderingSurface surface, BoundingBox bounds, bool accumulate)
		{
			bool updateMask =  true;
			// Only when both the previous call and this one accumulate is the surface unioned, so
			// the first accumulating call still intersects.
			if (accumulateClip & accumulate)
			{
				UnionClip(surface);
			}
			else
			{
				// Bounds only shrink here: e.g. (0,0)-(100,100) with (50,50)-(200,200) leaves
				// (50,50)-(100,100), and an empty result drops the clip surface.
				clipBounds = BoundingBox.Intersect(clipBounds, bounds);
				bool hasWidth =  clipBounds.X2 > clipBounds.X1;
				bool hasHeight =  clipBounds.Y2 > clipBounds.Y1;
				if (hasWidth && hasHeight)
				{
					this.clipMask = surface;
				}
				else
				{
					this.clipMask = null;
				}
				// With no clip surface left, the existing mask is cropped to the clip bounds
				// rather than rebuilt, so UpdateMask is skipped.
				if (this.clipMask == null && this.mask != null)
				{
					this.mask = this.mask.Extract(clipBounds);
					this.maskBounds = clipBounds;
					updateMask = false;
				}
			}
			accumulateClip = accumulate;
			if (updateMask)
			{
				UpdateMask();
			}
		}

		internal void SetSoftMask(IMaskRenderingSurface surface)
		{
			// Setting null over null changes nothing, so no rebuild.
			bool updateMask =  softMask != null || surface != null;
			softMask = surface;
			if (updateMask)
			{
				UpdateMask();
			}
			
		}

		internal void UnionClip(IMaskRenderingSurface surface)
		{
			if (clipMask != null)
			{
				clipMask = clipMask.Union(clipMask, surface);
				// Bounds are read back from the merged surface, which must be a
				// PdfRenderingSurface.
				clipBounds = ((PdfRenderingSurface) clipMask).Bounds;
			}
			
		}

		private void UpdateMask()
		{
			if (clipMask != null && softMask != null)
			{
				BoundingBox overlap = BoundingBox.Intersect(clipBounds, ((PdfRenderingSurface) softMask).Bounds);
				// Without a positive overlap the soft mask is left out and the clip alone is used.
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
			else if (clipMask != null)
			{
				mask = clipMask;
				maskBounds = clipBounds;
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
