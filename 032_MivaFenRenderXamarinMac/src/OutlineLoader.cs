/*
 * Keeps a clip mask, a soft mask and their bounds, and derives from them a combined mask with its
 * bounds. CleanAspect either unions a new clip surface into the current one or intersects the
 * stored bounds with new clip bounds, and FreeAssistant replaces the soft mask. Each may then call
 * BuildLine, which rebuilds the combined mask from whichever masks are present.
 */
using CoreGraphics;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Xamarin.Mac
{
	internal class OutlineLoader
	{
		internal BoundingBox dataAvailable;

		internal IMaskRenderingSurface wrapperEnabled;

		internal IMaskRenderingSurface timerList;

		internal BoundingBox syncObjectCollection;

		internal IMaskRenderingSurface variableCollection;

		internal bool queryID;

		internal OutlineLoader()
		{
		}

		/// <summary>
		/// Surface fields are shared by reference with the source, not cloned.
		/// </summary>
		internal OutlineLoader(OutlineLoader other)
		{
			this.dataAvailable = other.dataAvailable;
			this.wrapperEnabled = other.wrapperEnabled;
			this.timerList = other.timerList;
			this.syncObjectCollection = other.syncObjectCollection;
			this.variableCollection = other.variableCollection;
			this.queryID = other.queryID;
		}

		internal void CleanAspect(IMaskRenderingSurface clipSurface, BoundingBox clipBounds, bool combine)
		{
			bool rebuild = true;
			// Non-short-circuit AND: the union path runs only when both the previous call and this
			// one ask to combine.
			if (this.queryID & combine)
			{
				this.ExtractDisk(clipSurface);
			}
			else
			{
				this.syncObjectCollection = BoundingBox.Intersect(this.syncObjectCollection, clipBounds);
				// An empty or inverted intersection, e.g. X1 = X2 = 10, drops the clip mask.
				if (this.syncObjectCollection.X2 > this.syncObjectCollection.X1 && this.syncObjectCollection.Y2 > this.syncObjectCollection.Y1)
				{
					this.timerList = clipSurface;
				}
				else
				{
					this.timerList = null;
				}
				// With no clip area left, the existing combined mask is cropped to the empty
				// bounds instead of being rebuilt.
				if (this.timerList == null && this.wrapperEnabled != null)
				{
					this.wrapperEnabled = this.wrapperEnabled.Extract(this.syncObjectCollection);
					this.dataAvailable = this.syncObjectCollection;
					rebuild = false;
				}
			}
			// Stored so the next call knows whether it may union.
			this.queryID = combine;
			if (rebuild)
			{
				this.BuildLine();
			}
		}

		internal void FreeAssistant(IMaskRenderingSurface softMask)
		{
			// Rebuilds only if the old or new soft mask is non-null; null over null is a no-op.
			bool changed = this.variableCollection != null || softMask != null;
			this.variableCollection = softMask;
			if (changed)
			{
				this.BuildLine();
			}
		}

		internal void ExtractDisk(IMaskRenderingSurface clipSurface)
		{
			if (this.timerList != null)
			{
				this.timerList = this.timerList.Union(this.timerList, clipSurface);
				// The new bounds are read from the union result.
				this.syncObjectCollection = (this.timerList as PdfRenderingSurface).Bounds;
			}
		}

		private void BuildLine()
		{
			if (this.timerList != null && this.variableCollection != null)
			{
				// The soft mask only merges where its bounds overlap the clip bounds; otherwise
				// the clip mask is used alone.
				BoundingBox overlap = BoundingBox.Intersect(this.syncObjectCollection, (this.variableCollection as PdfRenderingSurface).Bounds);
				if (overlap.Width > 0 && overlap.Height > 0)
				{
					this.wrapperEnabled = this.timerList.Merge(this.variableCollection, overlap);
				}
				else
				{
					this.wrapperEnabled = this.timerList;
				}
				this.dataAvailable = this.syncObjectCollection;
			}
			else if (this.timerList != null)
			{
				this.wrapperEnabled = this.timerList;
				this.dataAvailable = this.syncObjectCollection;
			}
			else if (this.variableCollection != null)
			{
				this.dataAvailable = this.syncObjectCollection;
				// Soft mask alone is expanded to the current clip bounds.
				this.wrapperEnabled = this.variableCollection.Expand(this.dataAvailable);
			}
			else
			{
				this.dataAvailable = this.syncObjectCollection;
				this.wrapperEnabled = null;
			}
		}
	}
}
