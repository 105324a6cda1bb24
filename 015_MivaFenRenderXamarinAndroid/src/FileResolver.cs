/*
 * Keeps a clip mask and a soft mask, each with bounds, and derives a combined effective mask and
 * bounds from them. UpdateFile replaces or unions the clip, InsertTreeNode replaces the soft mask,
 * and both end in UpdateEffectiveMask. The mergeClip flag saved by one UpdateFile call decides
 * whether the next call unions instead.
 */
using System.Linq;
using Android.Graphics;
using Android.Content.Res;
using Android.Content;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class FileResolver
	{
		internal BoundingBox effectiveBounds;

		internal IMaskRenderingSurface effectiveMask;

		internal IMaskRenderingSurface clipMask;

		internal BoundingBox clipBounds;

		internal IMaskRenderingSurface softMask;

		internal bool mergeClip;

		internal FileResolver()
		{

		}

		internal FileResolver(FileResolver fileResolver)
		{
			this.effectiveBounds = fileResolver.effectiveBounds;
			this.effectiveMask = fileResolver.effectiveMask;
			this.clipMask = fileResolver.clipMask;
			this.clipBounds = fileResolver.clipBounds;
			this.softMask = fileResolver.softMask;
			this.mergeClip = fileResolver.mergeClip;
		}

		internal void UpdateFile(IMaskRenderingSurface file, BoundingBox oldBounds, bool suppressMergeActiveFile)
		{
			bool updateNeeded = true;

			// The clip is unioned only when the previous call and this one both ask to merge.
			// Otherwise the clip is narrowed to oldBounds and replaced.
			if (this.mergeClip && suppressMergeActiveFile)
			{
				this.ProcessCommand(file);
			}
			else
			{
				this.clipBounds = BoundingBox.Intersect(this.clipBounds, oldBounds);

				// An empty intersection, such as X1=10 and X2=10, drops the clip mask.
				if (this.clipBounds.X2 > this.clipBounds.X1 && this.clipBounds.Y2 > this.clipBounds.Y1)
				{
					this.clipMask = file;
				}
				else
				{
					this.clipMask = null;
				}

				// With no clip left, the existing effective mask is cut to the new bounds and the
				// recompute is skipped.
				if (this.clipMask == null && this.effectiveMask != null)
				{
					this.effectiveMask = this.effectiveMask.Extract(this.clipBounds);

					this.effectiveBounds = this.clipBounds;

					updateNeeded = false;
				}
			}

			this.mergeClip = suppressMergeActiveFile;

			if (updateNeeded)
			{
				this.UpdateEffectiveMask();
			}
		}

		internal void InsertTreeNode(IMaskRenderingSurface stepState)
		{
			// The recompute is skipped only when the old and new soft masks are both null.
			bool changed = this.softMask != null || stepState != null;

			this.softMask = stepState;

			if (changed)
			{
				this.UpdateEffectiveMask();
			}
		}

		internal void ProcessCommand(IMaskRenderingSurface outputSurface)
		{
			// With no clip mask, the surface is ignored.
			if (this.clipMask != null)
			{
				this.clipMask = this.clipMask.Union(this.clipMask, outputSurface);

				this.clipBounds = (this.clipMask as PdfRenderingSurface).Bounds;
			}
		}


		private void UpdateEffectiveMask()
		{
			if (this.clipMask != null && this.softMask != null)
			{
				BoundingBox overlap = BoundingBox.Intersect(this.clipBounds, (this.softMask as PdfRenderingSurface).Bounds);

				int width = overlap.Width;

				int height = overlap.Height;

				// A zero-area overlap keeps the clip mask unmerged.
				if (width > 0 && height > 0)
				{
					this.effectiveMask = this.clipMask.Merge(this.softMask, overlap);
				}
				else
				{
					this.effectiveMask = this.clipMask;
				}

				this.effectiveBounds = this.clipBounds;

				return;
			}

			if (this.clipMask != null)
			{
				this.effectiveMask = this.clipMask;

				this.effectiveBounds = this.clipBounds;

				return;
			}

			if (this.softMask != null)
			{
				this.effectiveBounds = this.clipBounds;

				this.effectiveMask = this.softMask.Expand(this.effectiveBounds);

				return;
			}

			this.effectiveBounds = this.clipBounds;

			this.effectiveMask = null;
		}

	}
}
