/*
 * Holds the clip mask and soft mask of a rendering state, along with an effective mask and bounds
 * derived from them. SetClip narrows the clip, or unions it with the existing clip when the old
 * and new clips both ask to combine. SetClip and SetSoftMask can then rebuild the effective mask
 * through UpdateEffectiveMask.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using Rendering.Core;
	using Rendering.RenderingSurfaces;
	
	internal class ClipMaskState
	{
		internal BoundingBox effectiveMaskBounds;
		internal IMaskRenderingSurface effectiveMask;
		internal IMaskRenderingSurface clipMask;
		internal BoundingBox clipBounds;
		internal IMaskRenderingSurface softMask;
		internal bool combineClips;

		internal ClipMaskState()
		{
		}

		/// <summary>
		/// Copies only the field references, so the copy shares its mask surfaces with the source
		/// state.
		/// </summary>
		internal ClipMaskState(ClipMaskState other)
		{
			this.effectiveMaskBounds = other.effectiveMaskBounds;
			this.effectiveMask = other.effectiveMask;
			this.clipMask = other.clipMask;
			this.clipBounds = other.clipBounds;
			this.softMask = other.softMask;
			this.combineClips = other.combineClips;
		}

		internal void SetClip(IMaskRenderingSurface mask, BoundingBox bounds, bool combine)
		{
			var notReduced = true;

			// Union applies only when the previous clip and this one both ask to combine;
			// otherwise the bounds are intersected.
			if (this.combineClips && combine)
			{
				this.UnionClip(mask);
			}
			else
			{
				this.clipBounds = BoundingBox.Intersect(this.clipBounds, bounds);

				// An empty intersection, such as X1 = X2 = 10, drops the clip mask.
				if ((this.clipBounds.X2 > this.clipBounds.X1) && (this.clipBounds.Y2 > this.clipBounds.Y1))
				{
					this.clipMask = mask;
				}
				else
				{
					this.clipMask = null;
				}

				// With no clip mask left, the current effective mask is cut down to the new
				// bounds, and the rebuild below is skipped.
				if ((this.clipMask == null) && (this.effectiveMask != null))
				{
					this.effectiveMask = this.effectiveMask.Extract(this.clipBounds);
					this.effectiveMaskBounds = this.clipBounds;
					notReduced = false;
				}
			}

			this.combineClips = combine;

			if (notReduced)
			{
				this.UpdateEffectiveMask();
			}
		}

		internal void SetSoftMask(IMaskRenderingSurface mask)
		{
			// A rebuild is skipped only when the soft mask goes from null to null.
			var differentMustMerge = (this.softMask != null) || (mask != null);
			this.softMask = mask;

			if (differentMustMerge)
			{
				this.UpdateEffectiveMask();
			}
		}

		internal void UnionClip(IMaskRenderingSurface mask)
		{
			if (this.clipMask != null)
			{
				this.clipMask = this.clipMask.Union(this.clipMask, mask);
				this.clipBounds = (this.clipMask as PdfRenderingSurface).Bounds;
			}
		}

		private void UpdateEffectiveMask()
		{
			if (this.clipMask != null)
			{
				if (this.softMask != null)
				{	
					var bounds = BoundingBox.Intersect(this.clipBounds, (this.softMask as PdfRenderingSurface).Bounds);

					// The soft mask is merged in only where it overlaps the clip; with no overlap,
					// the clip mask is used alone.
					this.effectiveMask = (bounds.Width > 0) && (bounds.Height > 0) ?
						this.clipMask.Merge(this.softMask, bounds) : this.clipMask;

					this.effectiveMaskBounds = this.clipBounds;
				}
				else
				{
					this.effectiveMask = this.clipMask;
					this.effectiveMaskBounds = this.clipBounds;
				}
			}
			else if (this.softMask != null)
			{
				this.effectiveMaskBounds = this.clipBounds;
				// A soft mask on its own is expanded to the clip bounds.
				this.effectiveMask = this.softMask.Expand(this.effectiveMaskBounds);  
			}
			else
			{
				this.effectiveMaskBounds = this.clipBounds;
				this.effectiveMask = null;
			}
		}
	}
}
