/*
 * Tracks the clip and soft-mask state and derives one combined mask from them. ToggleBuilder
 * narrows or unions the clip surface, InsertNetwork swaps the soft mask, and both then rebuild
 * firstValues with previousFilter as its bounds. variableDisposed remembers whether the last clip
 * was a merge, so two merges in a row union surfaces instead of intersecting bounds.
 */
using CoreGraphics;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MenuSet
	{
		internal BoundingBox previousFilter;

		internal IMaskRenderingSurface firstValues;

		internal IMaskRenderingSurface lockHandle;

		internal BoundingBox nextPath;

		internal IMaskRenderingSurface childManager;

		internal bool variableDisposed;

		internal MenuSet()
		{
		}

		/// <summary>
		/// Surface references are shared with the source, not cloned.
		/// </summary>
		internal MenuSet(MenuSet source)
		{
			previousFilter = source.previousFilter;
			firstValues = source.firstValues;
			lockHandle = source.lockHandle;
			nextPath = source.nextPath;
			childManager = source.childManager;
			variableDisposed = source.variableDisposed;
		}

		internal void ToggleBuilder(IMaskRenderingSurface surface, BoundingBox clipBounds, bool merge)
		{
			bool flag = true;
			if (variableDisposed && merge)
			{
				SearchDeployment(surface);
			}
			else
			{
				// Example: (0,0,10,10) with (5,5,20,20) gives (5,5,10,10), non-empty, so the new
				// surface becomes the clip.
				nextPath = BoundingBox.Intersect(nextPath, clipBounds);
				if (nextPath.X2 > nextPath.X1 && nextPath.Y2 > nextPath.Y1)
				{
					this.lockHandle = surface;
				}
				else
				{
					this.lockHandle = null;
				}
				// With no clip left, the old combined mask is cut to the new bounds and the
				// rebuild is skipped.
				if (this.lockHandle == null && this.firstValues != null)
				{
					this.firstValues = this.firstValues.Extract(nextPath);
					this.previousFilter = nextPath;
					flag = false;
				}
			}
			variableDisposed = merge;
			if (flag)
			{
				UpdateCombinedMask();
			}
		}

		internal void InsertNetwork(IMaskRenderingSurface softMask)
		{
			// A rebuild is skipped only when old and new soft masks are both null.
			bool flag = childManager != null || softMask != null;
			childManager = softMask;
			if (flag)
			{
				UpdateCombinedMask();
			}
		}

		internal void SearchDeployment(IMaskRenderingSurface surface)
		{
			if (lockHandle != null)
			{
				lockHandle = lockHandle.Union(lockHandle, surface);
				// Clip bounds follow the unioned surface, read through a cast to
				// PdfRenderingSurface.
				nextPath = (lockHandle as PdfRenderingSurface).Bounds;
			}
		}

		private void UpdateCombinedMask()
		{
			if (lockHandle != null)
			{
				if (childManager != null)
				{
					BoundingBox boundingBox = BoundingBox.Intersect(nextPath, (childManager as PdfRenderingSurface).Bounds);
					// A clip and soft mask that do not overlap leave the clip alone as the
					// combined mask.
					if (boundingBox.Width > 0 && boundingBox.Height > 0)
					{
						firstValues = lockHandle.Merge(childManager, boundingBox);
					}
					else
					{
						firstValues = lockHandle;
					}
					previousFilter = nextPath;
					return;
				}
			}
			if (lockHandle != null)
			{
				firstValues = lockHandle;
				previousFilter = nextPath;
			}
			else if (childManager != null)
			{
				previousFilter = nextPath;
				// Without a clip, the soft mask is expanded to the current clip bounds.
				firstValues = childManager.Expand(previousFilter);
			}
			else
			{
				previousFilter = nextPath;
				firstValues = null;
			}
		}
	}
}
