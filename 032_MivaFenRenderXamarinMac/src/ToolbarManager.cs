using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	#region NavigationToolbarManager

	// Help class to keep track of current clip rectangle
	// and a current calculated/ combined mask.
	// Used to minimize actual clip operation on a rendering surface
	// taking advantage of caching clip masks.
	internal class ToolbarManager
	{

		internal BoundingBox variableID;

		internal IMaskRenderingSurface categoryHeader;


		internal IMaskRenderingSurface urlID;


		internal BoundingBox parentKeywords;


		internal IMaskRenderingSurface activeUrl;


		internal bool childColor;

		internal ToolbarManager()
		{
		}

		internal ToolbarManager(ToolbarManager reader)
		{
			this.variableID = reader.variableID;
			categoryHeader = reader.categoryHeader;
			urlID = reader.urlID;
			parentKeywords = reader.parentKeywords;
			activeUrl = reader.activeUrl;
			childColor = reader.childColor;
		}

		internal void ToggleDockingPane(IMaskRenderingSurface bar, BoundingBox toolbar, bool resource)
		{
			// if we are executing clip after clip then the sequent
			// clip mask should be be cropped to fit into a previous one.

			bool foldGroup = true;

			// Non-short-circuit '&': a repeated clip only combines masks when the previous call
			// also passed true for resource; otherwise the clip rectangle is intersected again.
			if ((childColor & resource))
			{
				// this is a second time we call clip - store calculated mask.
				ProcessTemplate(bar);
			}
			else
			{
				parentKeywords = BoundingBox.Intersect(parentKeywords, toolbar);
				// A zero-width or zero-height intersection counts as empty, so the new mask is
				// dropped rather than stored.
				if ((parentKeywords.X2 > parentKeywords.X1 && parentKeywords.Y2 > parentKeywords.Y1))
					urlID = bar;
				else
					// empty clip - invalidate
					urlID = null;


				// if we are not able to calculate combined
				// bitmap mask but we have what we need on cached clip mask
				// we can call clip on non-mask surface
				if ((urlID == null && categoryHeader != null))
				{

					// With no new mask but a cached combined mask, cropping that cache to the
					// rectangle is enough, and the full mask rebuild is skipped.
					categoryHeader = categoryHeader.Extract(parentKeywords);
					variableID = parentKeywords;

					// skip mask update
					foldGroup = false;
				}
			}

			// Remembered so the next call can tell whether it follows a clip made with resource
			// set.
			childColor = resource;

			if (!foldGroup)
			{
				return;
			}

			// update mask
			DisposeResource();
		}

		/// <summary>
		/// Store clip mask.
		/// </summary>
		internal void CleanNode(IMaskRenderingSurface dataset)
		{
			// Non-short-circuit '|': rebuild when a stored mask is set or cleared, but not when
			// null replaces null.
			var callback = (activeUrl != null | dataset != null);
			activeUrl = dataset;
			if (!callback)
			{
				return;
			}
			this.DisposeResource();
		}

		internal void ProcessTemplate(IMaskRenderingSurface resource)
		{
			// Combine masks in a new bitmap mask.
			if ((urlID != null))
			{
				urlID = urlID.Union(urlID, resource);
				// The union can change the extent, so the rectangle follows the combined mask's
				// bounds.
				parentKeywords = (urlID as PdfRenderingSurface).Bounds;
			}
		}

		#region Private methods
		private void DisposeResource()
		{
			if ((urlID != null && activeUrl != null))
			{
				// combine two cached masks
				BoundingBox isect = BoundingBox.Intersect(parentKeywords, (activeUrl as PdfRenderingSurface).Bounds);
				// Masks that do not overlap are not merged; the clip mask alone is used.
				if (isect.Width > 0 && isect.Height > 0)
				{
					categoryHeader = urlID.Merge(activeUrl, isect);
				}
				else
				{
					categoryHeader = urlID;
				}
				variableID = parentKeywords;
			}
			else
			{
				if ((urlID != null))
				{
					categoryHeader = urlID;

					variableID = parentKeywords;
				}
				else
				{

					if ((activeUrl != null))
					{
						variableID = parentKeywords;
						// Only a stored mask exists, so it is expanded to the current rectangle.
						var callback = activeUrl.Expand(variableID);
						categoryHeader = callback;
					}
					else
					{
						variableID = parentKeywords;
						categoryHeader = null;
					}
				}
			}
		}
		#endregion
	}


	#endregion
}
