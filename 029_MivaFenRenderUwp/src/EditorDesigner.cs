/*
 * Keeps a clip surface with its bounds and a second mask surface, and derives a combined mask and
 * bounds from them. DisposeOutline and RegisterConnection change these inputs and then call
 * IncreaseStub to rebuild the combined pair. The combine flag from each DisposeOutline call
 * decides how the next call treats its surface.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class EditorDesigner
	{
		internal BoundingBox parentLine;
		internal IMaskRenderingSurface childLock;
		internal IMaskRenderingSurface currentUrl;
		internal BoundingBox filterSet;
		internal IMaskRenderingSurface nextName;
		internal bool nextReason;

		internal EditorDesigner()
		{

		}

		/// <summary>
		/// Surfaces are shared with source, not duplicated.
		/// </summary>
		internal EditorDesigner(EditorDesigner source)
		{
			this.parentLine = source.parentLine;
			this.childLock = source.childLock;
			this.currentUrl = source.currentUrl;
			this.filterSet = source.filterSet;
			this.nextName = source.nextName;
			this.nextReason = source.nextReason;
		}

		internal void DisposeOutline(IMaskRenderingSurface surface, BoundingBox bounds, bool combine)
		{
			var increaseFull = true;

			// Two combining calls in a row union the new surface into the current one; otherwise
			// the bounds are intersected.
			if (this.nextReason != false && combine != false)
			{
				DetachActivator(surface);
			}
			else
			{
				this.filterSet = BoundingBox.Intersect(this.filterSet, bounds);

				// A zero-width or zero-height box, such as X1 = X2 = 10, counts as empty and drops
				// the current surface.
				if (this.filterSet.X2 > this.filterSet.X1 && this.filterSet.Y2 > this.filterSet.Y1)
				{
					this.currentUrl = surface;
				}
				else
				{
					this.currentUrl = null;
				}

				// With no current surface, the existing combined mask is cut to the new bounds
				// instead of being rebuilt.
				if (this.currentUrl == null && this.childLock != null)
				{
					this.childLock = this.childLock.Extract(this.filterSet);
					this.parentLine = this.filterSet;
					increaseFull = false;
				}
			}

			this.nextReason = combine;

			if (increaseFull)
			{
				IncreaseStub();
			}
		}

		internal void RegisterConnection(IMaskRenderingSurface surface)
		{
			// The rebuild is skipped only when both the old and the new surface are null.
			var hasChanges = (this.nextName != null || surface != null);

			this.nextName = surface;

			if (hasChanges)
			{
				this.IncreaseStub();
			}
		}

		internal void DetachActivator(IMaskRenderingSurface surface)
		{
			if(this.currentUrl != null)
			{
				this.currentUrl = currentUrl.Union(this.currentUrl, surface);
				this.filterSet = ((PdfRenderingSurface)this.currentUrl).Bounds;
			}
		}

		private void IncreaseStub()
		{
			// When both surfaces exist, they are merged over their overlap; with no overlap the
			// current surface is used alone.
			if (this.currentUrl != null && this.nextName != null)
			{
				// merge from/to smaller area

				var area = BoundingBox.Intersect(this.filterSet, ((PdfRenderingSurface)this.nextName).Bounds);

				if (area.Width > 0 && area.Height > 0)
				{
					childLock = currentUrl.Merge(this.nextName, area);
				}
				else
				{
					this.childLock = this.currentUrl;
				}

				parentLine = filterSet;
			}
			else if (this.currentUrl != null)
			{
				this.childLock = this.currentUrl;
				this.parentLine = filterSet;
			}
			else if (this.nextName != null)
			{
				parentLine = filterSet;
				childLock = nextName.Expand(parentLine);
			}
			else
			{
				// wipe

				parentLine = filterSet;
				childLock = null;
			}
		}
	}
}
