/*
 * Tracks the mask state for rendering: a local surface clipped to a box, an optional outer mask
 * surface, and the combined result with its bounds. HideTreeNode narrows the clip and sets the
 * local surface. EnableNetwork unions consecutive luminosity masks into it, and DisconnectSolution
 * sets the outer mask. Each change recomputes the result through HideGroup.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class ServerProvider
	{
		internal BoundingBox maskContentBounds;

		internal IMaskRenderingSurface result;

		internal IMaskRenderingSurface localRenderer;

		internal BoundingBox maskClipBounds;

		internal IMaskRenderingSurface maskRenderer;

		internal bool isLuminosityMask;

		internal ServerProvider()
		{
		}

		/// <summary>
		/// Copies fields only, so the surfaces are shared by reference with the source state.
		/// </summary>
		internal ServerProvider(ServerProvider maskState)
		{
			maskContentBounds = maskState.maskContentBounds;
			result = maskState.result;
			localRenderer = maskState.localRenderer;
			maskClipBounds = maskState.maskClipBounds;
			maskRenderer = maskState.maskRenderer;
			isLuminosityMask = maskState.isLuminosityMask;
		}

		internal void HideTreeNode(IMaskRenderingSurface renderer, BoundingBox bbox, bool isLuminosityMask)
		{
			bool flag = true;
			// Two luminosity masks in a row are unioned into the local surface instead of
			// clipping.
			if (this.isLuminosityMask && isLuminosityMask)
			{
				EnableNetwork(renderer);
			}
			else
			{
				maskClipBounds = BoundingBox.Intersect(maskClipBounds, bbox);
				if (maskClipBounds.X2 > maskClipBounds.X1 && maskClipBounds.Y2 > maskClipBounds.Y1)
				{
					localRenderer = renderer;
				}
				else
				{
					localRenderer = null;
				}
				// With an empty clip and an existing result, the result is cut to the clip
				// directly and the full recompute is skipped.
				if (localRenderer == null && result != null)
				{
					result = result.Extract(maskClipBounds);
					maskContentBounds = maskClipBounds;
					flag = false;
				}
			}
			this.isLuminosityMask = isLuminosityMask;
			if (flag)
			{
				HideGroup();
			}
		}

		internal void DisconnectSolution(IMaskRenderingSurface renderer)
		{
			// Recomputes only if a mask was set before or is being set now, so clearing an absent
			// mask does nothing.
			bool needsUpdate = maskRenderer != null || renderer != null;
			maskRenderer = renderer;
			if (needsUpdate)
			{
				HideGroup();
			}
		}

		internal void EnableNetwork(IMaskRenderingSurface renderer)
		{
			if (localRenderer != null)
			{
				localRenderer = localRenderer.Union(localRenderer, renderer);
				// The clip grows to the bounds of the union.
				maskClipBounds = ((PdfRenderingSurface)localRenderer).Bounds;
			}
		}

		private void HideGroup()
		{
			if (localRenderer != null)
			{
				if (maskRenderer != null)
				{
					BoundingBox boundingBox = BoundingBox.Intersect(maskClipBounds, ((PdfRenderingSurface)maskRenderer).Bounds);
					// If the clip and the mask do not overlap, the mask plays no part and the
					// local surface is used as it is.
					if (boundingBox.Width <= 0 || boundingBox.Height <= 0)
					{
						result = localRenderer;
					}
					else
					{
						result = localRenderer.Merge(maskRenderer, boundingBox);
					}
					maskContentBounds = maskClipBounds;
				}
				else
				{
					result = localRenderer;
					maskContentBounds = maskClipBounds;
				}
			}
			else if (maskRenderer != null)
			{
				maskContentBounds = maskClipBounds;
				result = maskRenderer.Expand(maskContentBounds);
			}
			else
			{
				maskContentBounds = maskClipBounds;
				result = null;
			}
		}
	}
}
