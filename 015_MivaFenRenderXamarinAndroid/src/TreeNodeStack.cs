/*
 * Tracks a clip mask and an optional soft mask, and derives the combined mask (currentSession)
 * with its bounds (firstWindow). GenerateResource applies a clip and TogglePane sets the soft
 * mask. Both then rebuild the combined mask through UpdateCurrentMask.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class TreeNodeStack
	{
		internal BoundingBox firstWindow;
		internal IMaskRenderingSurface currentSession;
		internal IMaskRenderingSurface valuesMap;
		internal BoundingBox valuesToken;
		internal IMaskRenderingSurface queryInitialized; 
		internal bool propStoreHeader;

		internal TreeNodeStack()
		{
		}

		internal TreeNodeStack(TreeNodeStack other)
		{
			this.firstWindow = other.firstWindow;
			currentSession = other.currentSession;
			valuesMap = other.valuesMap;
			valuesToken = other.valuesToken;
			queryInitialized = other.queryInitialized;
			propStoreHeader = other.propStoreHeader;
		}

		internal void GenerateResource(IMaskRenderingSurface mask, BoundingBox bounds, bool combine)
		{
			bool flag = true;
			// A union happens only when both the previous call and this one pass combine.
			// Otherwise the bounds are narrowed, and an empty intersection drops the clip mask.
			if (propStoreHeader & combine)
			{
				OpenTextFile(mask);
			}
			else
			{
				valuesToken = BoundingBox.Intersect(valuesToken, bounds);
				if (valuesToken.X2 > valuesToken.X1 && valuesToken.Y2 > valuesToken.Y1)
				{
					this.valuesMap = mask;
				}
				else
				{
					this.valuesMap = null;
				}
				// With no clip mask left, the existing combined mask is cut down to the narrowed
				// bounds, and the rebuild is skipped.
				if (this.valuesMap == null && this.currentSession != null)
				{
					this.currentSession = this.currentSession.Extract(valuesToken);
					this.firstWindow = valuesToken;
					flag = false;
				}
			}
			propStoreHeader = combine;
			if (flag)
			{
				UpdateCurrentMask();
			}
		}

		internal void TogglePane(IMaskRenderingSurface softMask)
		{
			// The rebuild is needed only if a soft mask was set before or is set now. Going from
			// null to null changes nothing.
			bool flag = queryInitialized != null || softMask != null;
			queryInitialized = softMask;
			if (flag)
			{
				UpdateCurrentMask();
			}
		}

		internal void OpenTextFile(IMaskRenderingSurface mask)
		{
			if (valuesMap != null)
			{
				valuesMap = valuesMap.Union(valuesMap, mask);
				valuesToken = (valuesMap as PdfRenderingSurface).Bounds;
			}
		}

		private void UpdateCurrentMask()
		{
			if (valuesMap != null)
			{
				if (queryInitialized != null)
				{
					BoundingBox boundingBox = BoundingBox.Intersect(valuesToken, (queryInitialized as PdfRenderingSurface).Bounds);
					// If the soft mask does not overlap the clip bounds, the clip mask is used
					// alone.
					if (boundingBox.Width > 0 && boundingBox.Height > 0)
					{
						currentSession = valuesMap.Merge(queryInitialized, boundingBox);
					}
					else
					{
						currentSession = valuesMap;
					}
					firstWindow = valuesToken;
				}
				else
				{
					currentSession = valuesMap;
					firstWindow = valuesToken;
				}
			}
			else if (queryInitialized != null)
			{
				firstWindow = valuesToken;
				// With no clip mask, the soft mask is expanded to the current bounds.
				currentSession = queryInitialized.Expand(firstWindow);
			}
			else
			{
				firstWindow = valuesToken;
				currentSession = null;
			}
		}
	}
}
