/*
 * Tracks a clip surface with its bounds and an optional separate mask, and keeps a combined result
 * mask with its bounds up to date. ToggleControl either unions a new surface into the current clip
 * (when consecutive calls both append) or narrows the clip bounds and replaces the clip.
 * ConnectEditor swaps the separate mask. Both then rebuild the result through ProcessXmlFile,
 * except when the clip has become empty and an existing result can simply be cut down.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class DatabaseDesigner
	{
		internal BoundingBox captionPosition;
		internal IMaskRenderingSurface syncObject;
		internal IMaskRenderingSurface nextTimer;
		internal BoundingBox wrapperCache;
		internal IMaskRenderingSurface filterCache;
		/// <summary>
		/// Remembers whether the previous ToggleControl call appended, so that only a run of
		/// appending calls merges surfaces.
		/// </summary>
		internal bool uriList;

		internal DatabaseDesigner()
		{
		}

		internal DatabaseDesigner(DatabaseDesigner source)
		{
			this.captionPosition = source.captionPosition;
			syncObject = source.syncObject;
			nextTimer = source.nextTimer;
			wrapperCache = source.wrapperCache;
			filterCache = source.filterCache;
			uriList = source.uriList;
		}

		internal void ToggleControl(IMaskRenderingSurface surface, BoundingBox clipBox, bool append)
		{
			var refresh = true;

			if (uriList && append)
			{
				PublishFunction(surface);
			}
			else
			{
				wrapperCache = BoundingBox.Intersect(wrapperCache, clipBox);

				if (wrapperCache.X2 > wrapperCache.X1 && wrapperCache.Y2 > wrapperCache.Y1)
				{
					this.nextTimer = surface;
				}
				else
				{
					this.nextTimer = null;
				}

				// An empty clip with a prior result reuses that result cut to the narrowed bounds
				// instead of recombining; refresh stays false so ProcessXmlFile does not overwrite
				// it.
				if (this.nextTimer == null && this.syncObject != null)
				{
					this.syncObject = this.syncObject.Extract(wrapperCache);
					this.captionPosition = wrapperCache;
					refresh = false;
				}
			}

			uriList = append;

			if (refresh)
			{
				ProcessXmlFile();
			}
		}

		internal void ConnectEditor(IMaskRenderingSurface mask)
		{
			// A null-to-null change leaves the result untouched, so no rebuild is triggered.
			var refresh = filterCache != null || mask != null;

			filterCache = mask;

			if (refresh)
			{
				ProcessXmlFile();
			}
		}

		internal void PublishFunction(IMaskRenderingSurface surface)
		{
			if (nextTimer != null)
			{
				nextTimer = nextTimer.Union(nextTimer, surface);
				// Bounds follow the unioned surface rather than being intersected.
				wrapperCache = ((PdfRenderingSurface) nextTimer).Bounds;
			}
		}
		
		private void ProcessXmlFile()
		{
			if (nextTimer != null && filterCache != null)
			{
				var intersection = BoundingBox.Intersect(wrapperCache, ((PdfRenderingSurface) filterCache).Bounds);

				// Clip and mask are merged only where their bounds overlap with positive area;
				// otherwise the clip alone is the result.
				if (intersection.Width > 0 && intersection.Height > 0)
				{
					syncObject = nextTimer.Merge(filterCache, intersection);
				}
				else
				{
					syncObject = nextTimer;
				}

				captionPosition = wrapperCache;
			}
			else if (nextTimer != null)
			{
				syncObject = nextTimer;
				captionPosition = wrapperCache;
			}
			else if (filterCache != null)
			{
				captionPosition = wrapperCache;
				syncObject = filterCache.Expand(captionPosition);
			}
			else
			{
				captionPosition = wrapperCache;
				syncObject = null;
			}
		}
	}
}
