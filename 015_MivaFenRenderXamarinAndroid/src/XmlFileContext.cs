/*
 * Keeps a combined mask for rendering: one surface clipped to a running bounding box plus an
 * optional second surface, from which UpdateMask derives sessionHeader and its bounds
 * activeOptions. FormatFile and HideContext change these inputs and then recompute, and lockCount
 * remembers whether the last FormatFile call asked to combine.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using Rendering.Core;
	using Rendering.RenderingSurfaces;

	internal class XmlFileContext
	{
		internal BoundingBox activeOptions;
		internal IMaskRenderingSurface sessionHeader;

		internal IMaskRenderingSurface managerLength;
		internal BoundingBox childWrapper;

		internal IMaskRenderingSurface childData;

		internal bool lockCount;

		internal XmlFileContext()
		{
		}

		internal XmlFileContext(XmlFileContext other)
		{
			activeOptions = other.activeOptions;
			sessionHeader = other.sessionHeader;

			managerLength = other.managerLength;
			childWrapper = other.childWrapper;

			childData = other.childData;
			lockCount = other.lockCount;
		}

		internal void FormatFile(IMaskRenderingSurface surface, BoundingBox bounds, bool combine)
		{
			var needsUpdate = true;

			// Two combining calls in a row union the new surface into the current one; any other
			// call clips the kept bounds to bounds and drops the surface when the result is empty.
			if (lockCount & combine)
			{
				SortRegistry(surface);
			}
			else
			{
				childWrapper = BoundingBox.Intersect(childWrapper, bounds);

				if (childWrapper.X2 > childWrapper.X1 && childWrapper.Y2 > childWrapper.Y1)
				{
					managerLength = surface;
				}
				else
				{
					managerLength = null;
				}

				// With no surface left, the previous result is cut to the new bounds and the
				// recompute is skipped.
				if (managerLength == null && sessionHeader != null)
				{
					sessionHeader = sessionHeader.Extract(childWrapper);
					activeOptions = childWrapper;

					needsUpdate = false;
				}
			}

			lockCount = combine;

			if (needsUpdate)
			{
				UpdateMask();
			}
		}

		internal void HideContext(IMaskRenderingSurface surface)
		{
			var changed = childData != null || surface != null;
			childData = surface;
			if (changed)
			{
				UpdateMask();
			}
		}

		internal void SortRegistry(IMaskRenderingSurface surface)
		{
			// Changes only the surface and bounds; UpdateMask must run afterwards, as FormatFile
			// does.
			if (managerLength != null)
			{
				managerLength = managerLength.Union(managerLength, surface);
				childWrapper = (managerLength as PdfRenderingSurface).Bounds;
			}
		}

		private void UpdateMask()
		{
			if (managerLength != null && childData != null)
			{
				var overlap = BoundingBox.Intersect(childWrapper, (childData as PdfRenderingSurface).Bounds);
				if (overlap.Width > 0 && overlap.Height > 0)
				{
					sessionHeader = managerLength.Merge(childData, overlap);
				}
				else
				{
					sessionHeader = managerLength;
				}

				activeOptions = childWrapper;
			}
			else if (managerLength != null)
			{
				sessionHeader = managerLength;
				activeOptions = childWrapper;
			}
			else if (childData != null)
			{
				activeOptions = childWrapper;

				sessionHeader = childData.Expand(activeOptions);
			}
			else
			{
				activeOptions = childWrapper;
				sessionHeader = null;
			}
		}
	}
}
